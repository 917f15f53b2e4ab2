/*
 * Holds items in a row of slots under this object's transform and keeps count of how full each
 * slot is. OnTriggerEnter filters each object that enters the trigger, stores an accepted one in
 * InObject and calls PlaceItem. PlaceItem tries the slots in order and uses the first one with a
 * gap that fits the item's weight. There it parents and positions the item and records the slot
 * and sub-place on its ItemPropertyScript; if no slot fits, it hands the item back to the player
 * or drops it. PutItem runs the same slot search on a collider passed in, and TakeItem undoes the
 * bookkeeping for ExitObject. Timing, bound to the M key, empties all the tables at once, and
 * Weight, ItemsInOne and ItemObjects, shared by all of these, must stay in step.
 */
using UnityEngine;

/// <summary>
/// Each slot i, for i below Weight.Length, has four sub-places with the codes 1, 2, 4 and 9.
/// ItemsInOne[i] is the sum of the codes taken in slot i. Every subset of the four codes gives a
/// different sum between 0 and 16 (8 never occurs), so the sum alone tells which sub-places are
/// free. A weight-1 item takes one code, a weight-2 item a half, code 3 (1 + 2) or 13 (4 + 9), and
/// a weight-4 item the whole slot, code 16. The code an item added is kept in its SubPositionIndex
/// so that TakeItem can subtract it again.
/// </summary>
public class ItemLoadScript : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start by the component on the object tagged Player, so a reference set in the
    /// Inspector does not last. PlaceItem reads InHand and ItemPositionObject from it and calls
    /// ItemIsPlaced on it.
    /// </summary>
    public PlayerScript Player;

    /// <summary>
    /// Caps the number of items, not their weight. With the default 4, four weight-1 items all land
    /// in slot 0, because the search always starts there. After that every further item is refused,
    /// since OnTriggerEnter and PlaceItem both stop once ItemValue reaches this value.
    /// </summary>
    public int ItemMaxValue = 4;
    /// <summary>
    /// Number of items placed right now. Each placement branch raises it by one, TakeItem lowers it
    /// by one and Timing sets it to 0.
    /// </summary>
    public int ItemValue;
    /// <summary>
    /// Per-slot sum of taken sub-place codes, read and written at the same index as Weight. It
    /// therefore needs at least Weight.Length entries, or Timing and the placement loops throw
    /// IndexOutOfRangeException.
    /// </summary>
    public int[] ItemsInOne;
    /// <summary>
    /// Capacity of one slot. The branches compare MaxWeight - Weight[i] with 4, 3, 2 and 1, so with
    /// MaxWeight 4 a free space of 4 means an empty slot and 1 means three units used. With any
    /// other value each branch matches a different fill level.
    /// </summary>
    public int MaxWeight;
    public int AmountOfSpace;

    /// <summary>
    /// Flat table of placed objects with four entries per slot: slot i and sub-place s use entry 4
    /// * i + s, so slot 2's third sub-place is entry 10. The branches write indexes up to 23 (slots
    /// 0 to 5), so the array needs at least 4 * Weight.Length entries. A weight-2 item uses entry 4
    /// * i in the first half and 4 * i + 1 in the second half.
    /// </summary>
    public GameObject[] ItemObjects;

    /// <summary>
    /// Weight units used in each slot, and its length sets how many slots the loops visit. The
    /// initializer gives four, but a size saved in the Inspector replaces it.
    /// </summary>
    public int[] Weight = new int[4];
    public Vector3[] ItemPositionIn;

    /// <summary>
    /// Offsets subtracted from a slot's base position for a weight-2 item. Element 0 is used for
    /// the first half (code 3) and element 1 for the second half (code 13).
    /// </summary>
    public Vector3[] ItemPositionWeightScale = new Vector3[2];
    /// <summary>
    /// Offsets subtracted for a weight-1 item, one per sub-place: element 0 for code 1, element 1
    /// for code 2, element 2 for code 4 and element 3 for code 9. They are also used to place the
    /// last free sub-place when a weight-1 item completes a slot.
    /// </summary>
    public Vector3[] ItemPositionWeightScale2 = new Vector3[4];
    /// <summary>
    /// Base local position of each slot, indexed like Weight. Its y is overwritten from YPosition
    /// at every placement, and because the array element is written in place the new height stays
    /// until the next placement in that slot.
    /// </summary>
    public Vector3[] ItemPosition;


    /// <summary>
    /// Base height per item type, indexed by ItemPropertyScript.ItemIndex rather than by slot. It
    /// needs more entries than the largest ItemIndex that can reach a placement branch.
    /// </summary>
    public float[] YPosition;

    /// <summary>
    /// Item passed from OnTriggerEnter to PlaceItem, which takes no parameter. Nothing here clears
    /// it afterwards, so it keeps pointing at the last item handled.
    /// </summary>
    public GameObject InObject;
    /// <summary>
    /// Item that TakeItem removes. The caller sets it before calling, and TakeItem sets it back to
    /// null at the end.
    /// </summary>
    public GameObject ExitObject;
    // Start is called before the first frame update
    void Start()
    {
        // Finds the player once, by tag. If no object carries the Player tag, FindWithTag returns
        // null and this line throws NullReferenceException.
        Player = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding M empties the loader
        // once and not every frame.
        if (Input.GetKeyDown(KeyCode.M))
        {
            Debug.Log("Timing!!!");
            Timing();
        }
    }

    public void Timing()
    {
        // The loader's own BoxCollider is switched off while the tables are cleared and switched
        // back on at the end of the same call.
        GetComponent<BoxCollider>().enabled = false;
       
        
        // Only this loader's tables are reset. The loaded objects keep their parent, their pose
        // and the PositionIndex and SubPositionIndex on their ItemPropertyScript.
        ItemValue = 0;
        // Every entry of the table is cleared, including those of slots beyond Weight.Length if
        // the array is longer.
        for (int i = 0; i < ItemObjects.Length; i++)
        {
            ItemObjects[i] = null;
        }

        // Weight's length bounds both arrays here. Afterwards every slot reads as free space
        // MaxWeight with code 0, so the next placement starts again at slot 0.
        for (int i = 0; i < Weight.Length; i++)
        {
            Weight[i] = 0;
            ItemsInOne[i] = 0;
        }
        GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Entry point for loading. The entering object needs an ItemPropertyScript and a Rigidbody, a
    /// type outside 7 to 17, and OnCar false, it must not already be tracked in ItemObjects, and
    /// ItemValue must be below ItemMaxValue. Only then is it handed to PlaceItem.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        // Counts how many ItemObjects entries already hold the entering object. Any count above
        // zero means it is already loaded here, and the entry is ignored, so an item moving inside
        // the trigger is not added twice.
        int CheckItemInObjects = 0;
        if (other.gameObject.GetComponent<ItemPropertyScript>() != null)
        {
            // Item types 7 through 17 inclusive are turned away, while 6 and 18 pass.
            // ItemPropertyScript is fetched again for each test, so it must stay on the object
            // throughout.
            if (other.gameObject.GetComponent<ItemPropertyScript>().ItemIndex < 7 || other.gameObject.GetComponent<ItemPropertyScript>().ItemIndex > 17)
            {
                // Only items whose OnCar flag is false go further; the check comes before the
                // duplicate scan.
                if (other.gameObject.GetComponent<ItemPropertyScript>().OnCar == false)
                {
                    for (int i = 0; i < ItemObjects.Length; i++)
                    {
                        if (ItemObjects[i] == other.gameObject)
                        {
                            CheckItemInObjects++;
                        }
                    }

                    // Both conditions must hold: the object is new to this loader and fewer than
                    // ItemMaxValue items are loaded. PlaceItem checks ItemValue again on its own,
                    // but by then the steps below have already run.
                    if (CheckItemInObjects == 0 && ItemValue < ItemMaxValue)
                    {
                        // Hides the player's Can_Bar[0] before placement is even tried, so it is
                        // hidden even when PlaceItem finds no slot that fits and the item goes
                        // back or falls.
                        GameObject.FindWithTag("Player").GetComponent<PlayerScript>().Can_Bar[0].SetActive(false);
                        // Gravity is switched off and the body is left non-kinematic before
                        // placement. These settings stay if PlaceItem puts the item back in the
                        // player's hand, and the drop path is the only one that turns gravity back
                        // on.
                        other.gameObject.GetComponent<Rigidbody>().useGravity = false;
                        other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                        // PlaceItem reads InObject, so this assignment must come before the call
                        // or the previous item would be placed a second time.
                        InObject = other.gameObject;
                        // Runs the whole slot search and either places, returns or drops the item.
                        PlaceItem();
                        // Runs after PlaceItem, so the Vehicle-tagged CarBodyScript checks the
                        // player's hand after ItemIsPlaced may have been called for this item.
                        GameObject.FindWithTag("Vehicle").GetComponent<CarBodyScript>().CheckPlayerHand();
                    }
                }
            }
        }
    }

    public void PutItem(Collider other) // Старая функция, которая обрабатывала вещи по мере их столкновения с конкретным блоком
    {
        // Runs the same slot search as PlaceItem on the collider passed in, without going through
        // InObject. After the loop it configures the item the same way whether a slot was found or
        // not, and the item stays parented to this loader in both cases.
        if (ItemValue < ItemMaxValue)
        {
            // Each of the two components is fetched once here and reused by every branch below.
            GameObject GetObject = other.gameObject;
            ItemPropertyScript ItemProperty = other.gameObject.GetComponent<ItemPropertyScript>();
            // Parenting comes first so that the localPosition written in a branch is measured from
            // this loader.
            GetObject.transform.parent = gameObject.transform;

            // Slots are tried from 0 upward. The first branch that matches places the item and
            // breaks out, and a slot whose fill matches no branch is passed over.
            for (int i = 0; i < Weight.Length; i++)
            {
                // A weight-4 item fits only an empty slot. It sits at the slot base with no offset
                // and takes code 16, which fills every sub-place.
                if (ItemProperty.WeightIndex == 4 && MaxWeight - Weight[i] == 4)
                {
                    ItemProperty.SubPositionIndex = 16;
                    // The slot base gets the height for this item type before it is used as the
                    // position.
                    ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                    GetObject.transform.localPosition = ItemPosition[i];
                    ItemsInOne[i] = 16;
                    Weight[i] = 4;
                    ItemProperty.PositionIndex = i;
                    ItemValue++;

                    // Slot i maps to its first ItemObjects entry, 4 * i. With Weight's default
                    // length of 4, the i == 4 and i == 5 cases are reached only if Weight is made
                    // longer.
                    if (i == 0)
                    {
                        ItemObjects[0] = GetObject;
                    }
                    if (i == 1)
                    {
                        ItemObjects[4] = GetObject;
                    }
                    if (i == 2)
                    {
                        ItemObjects[8] = GetObject;
                    }
                    if (i == 3)
                    {
                        ItemObjects[12] = GetObject;
                    }
                    if (i == 4)
                    {
                        ItemObjects[16] = GetObject;
                    }
                    if (i == 5)
                    {
                        ItemObjects[20] = GetObject;
                    }
                    // Stops the slot search so the item is not placed in a later slot as well.
                    break;
                }
                else
                {
                    // A weight-2 item is tested against two fill levels only: an empty slot or
                    // exactly half of the slot taken.
                    if (ItemProperty.WeightIndex == 2)
                    {
                        // Empty slot: the item takes the first half, code 3, shifted by
                        // ItemPositionWeightScale[0] and recorded in entry 4 * i.
                        if (MaxWeight - Weight[i] == 4)
                        {
                            ItemProperty.SubPositionIndex = 3;
                            ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                            GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale[0];
                            ItemsInOne[i] = 3;
                            Weight[i] = 2;
                            ItemProperty.PositionIndex = i;
                            ItemValue++;

                            if (i == 0)
                            {
                                ItemObjects[0] = GetObject;
                            }
                            if (i == 1)
                            {
                                ItemObjects[4] = GetObject;
                            }
                            if (i == 2)
                            {
                                ItemObjects[8] = GetObject;
                            }
                            if (i == 3)
                            {
                                ItemObjects[12] = GetObject;
                            }
                            if (i == 4)
                            {
                                ItemObjects[16] = GetObject;
                            }
                            if (i == 5)
                            {
                                ItemObjects[20] = GetObject;
                            }
                            break;
                        }
                        // With 2 units free, a weight-2 item fits only when a whole half is taken,
                        // code 3 or 13. Codes 5, 6, 10 and 11 mean one weight-1 item in each half,
                        // no branch matches, and the search goes on to the next slot.
                        if (MaxWeight - Weight[i] == 2)
                        {
                            // First half taken (code 3), so the item takes the second half: 3 + 13
                            // = 16, entry 4 * i + 1, offset ItemPositionWeightScale[1].
                            if (ItemsInOne[i] == 3)
                            {
                                ItemProperty.SubPositionIndex = 13;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale[1];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            // Second half taken (code 13), so the item takes the first half: 13 +
                            // 3 = 16, entry 4 * i.
                            if (ItemsInOne[i] == 13)
                            {
                                ItemProperty.SubPositionIndex = 3;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale[0];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                        }
                    }
                    // A weight-1 item goes to the lowest free sub-place as read from the current
                    // code. Weight is written as an absolute value that matches the free-space
                    // test, for example 2 in the branches for 3 free units.
                    if (ItemProperty.WeightIndex == 1)
                    {
                        // Empty slot: sub-place code 1, offset ItemPositionWeightScale2[0], entry
                        // 4 * i.
                        if (MaxWeight - Weight[i] == 4)
                        {
                            ItemProperty.SubPositionIndex = 1;
                            ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                            GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                            ItemsInOne[i] = 1;
                            Weight[i] = 1;
                            ItemProperty.PositionIndex = i;
                            ItemValue++;

                            if (i == 0)
                            {
                                ItemObjects[0] = GetObject;
                            }
                            if (i == 1)
                            {
                                ItemObjects[4] = GetObject;
                            }
                            if (i == 2)
                            {
                                ItemObjects[8] = GetObject;
                            }
                            if (i == 3)
                            {
                                ItemObjects[12] = GetObject;
                            }
                            if (i == 4)
                            {
                                ItemObjects[16] = GetObject;
                            }
                            if (i == 5)
                            {
                                ItemObjects[20] = GetObject;
                            }
                            break;
                        }
                        // One unit used. Code 1 means the first sub-place is taken, so code 2
                        // comes next (1 + 2 = 3). Codes 2, 4 and 9 leave the first sub-place free,
                        // so the item takes code 1.
                        if (MaxWeight - Weight[i] == 3)
                        {
                            // Code 1 present: the item takes code 2 and entry 4 * i + 1, and the
                            // slot then reads 3.
                            if (ItemsInOne[i] == 1)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 3;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 2)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 3;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 4)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 5;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 9)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 10;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                        }
                        // Two units used. Each of the six two-code sums has its own branch, which
                        // adds the lowest free code: 3 takes 4, 5 and 10 take 2, and 6, 11 and 13
                        // take 1.
                        if (MaxWeight - Weight[i] == 2)
                        {
                            // Code 3, the first half full: the next code is 4, using offset
                            // ItemPositionWeightScale2[2] and entry 4 * i + 2, giving 7.
                            if (ItemsInOne[i] == 3)
                            {
                                ItemProperty.SubPositionIndex = 4;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[2];
                                ItemsInOne[i] = 7;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[2] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[6] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[10] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[14] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[18] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[22] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 5)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 7;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 10)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 12;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 6)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 7;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 11)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 12;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 13)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 14;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                        }
                        // Three units used. The missing code is 16 minus the current sum, for
                        // example 12 leaves 4 and 7 leaves 9, and the code-9 item goes to the last
                        // entry, 4 * i + 3.
                        if(MaxWeight - Weight[i] == 1)
                        {
                            if (ItemsInOne[i] == 15)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 14)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 12)
                            {
                                ItemProperty.SubPositionIndex = 4;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[2];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[2] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[6] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[10] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[14] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[18] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[22] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 7)
                            {
                                ItemProperty.SubPositionIndex = 9;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[3];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[3] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[7] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[11] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[15] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[19] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[23] = GetObject;
                                }
                                break;
                            }
                        }
                    }
                }                
            }
            
            // BoxType is the item's ItemIndex. In this method colliders are made triggers, and
            // only type 18 of 18 to 21 is listed, whereas PlaceItem makes them solid and lists 18
            // to 21.
            int BoxType = ItemProperty.ItemIndex;
            if (BoxType == 1 || BoxType == 4 || BoxType == 5 || BoxType == 18)
            {
                GetObject.GetComponent<BoxCollider>().enabled = true;
                GetObject.GetComponent<BoxCollider>().isTrigger = true;
            }
            if (BoxType == 2 || BoxType == 3)
            {
                GetObject.GetComponent<MeshCollider>().enabled = true;
                GetObject.GetComponent<MeshCollider>().isTrigger = true;
            }

            // The rotation is chosen by type; any type matching none of these tests keeps its
            // current local rotation.
            if (BoxType <= 3)
            {
                GetObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            if(BoxType == 4)
            {
                GetObject.transform.localRotation = Quaternion.Euler(-90, 90, 0);
            }
            if(BoxType == 5 || BoxType == 6)
            {
                GetObject.transform.localRotation = Quaternion.Euler(0, -90, 0);
            }
            if(BoxType == 18)
            {
                GetObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            }
            

            // Gravity stays off and the body non-kinematic, so the parented item does not fall out
            // of its slot.
            GetObject.GetComponent<Rigidbody>().useGravity = false;
            GetObject.GetComponent<Rigidbody>().isKinematic = false;

            Debug.Log("IsPlaced!");
        }
    }
    public void PlaceItem()
    {
        // When ItemValue has reached ItemMaxValue nothing below runs. The item is neither
        // parented, placed nor dropped, so OnTriggerEnter does not hand one over then.
        if (ItemValue < ItemMaxValue)
        {
            // InObject must already be set, as OnTriggerEnter does, and that caller has checked
            // that it carries an ItemPropertyScript.
            GameObject GetObject = InObject;
            ItemPropertyScript ItemProperty = GetObject.GetComponent<ItemPropertyScript>();
            // Parented before the search so the localPosition set in a branch is measured from
            // this loader. If no slot fits, the else branch at the end reparents it or unparents
            // it.
            GetObject.transform.parent = gameObject.transform;

            // First-fit search over the slots. Example with MaxWeight 4: slot 0 holds a weight-2
            // item (Weight 2, code 3) and a weight-1 item arrives. The free space is 2 and code 3
            // leads to the branch that adds code 4, so slot 0 ends with code 7 and Weight 3.
            for (int i = 0; i < Weight.Length; i++)
            {
                // Weight-4 branch. A WeightIndex other than 1, 2 or 4 matches no branch in any
                // slot, so such an item is never placed.
                if (ItemProperty.WeightIndex == 4 && MaxWeight - Weight[i] == 4)
                {
                    ItemProperty.SubPositionIndex = 16;
                    // YPosition is indexed by ItemIndex, the item's type, not by the slot number
                    // i.
                    ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                    GetObject.transform.localPosition = ItemPosition[i];
                    ItemsInOne[i] = 16;
                    Weight[i] = 4;
                    ItemProperty.PositionIndex = i;
                    ItemValue++;

                    // Slot index to ItemObjects entry: i = 0 gives 0, 1 gives 4, 2 gives 8 and so
                    // on, the first of each slot's four entries.
                    if (i == 0)
                    {
                        ItemObjects[0] = GetObject;
                    }
                    if (i == 1)
                    {
                        ItemObjects[4] = GetObject;
                    }
                    if (i == 2)
                    {
                        ItemObjects[8] = GetObject;
                    }
                    if (i == 3)
                    {
                        ItemObjects[12] = GetObject;
                    }
                    if (i == 4)
                    {
                        ItemObjects[16] = GetObject;
                    }
                    if (i == 5)
                    {
                        ItemObjects[20] = GetObject;
                    }
                    // Leaves the slot loop. Without it the same item could match again in a later
                    // slot and be counted twice in ItemValue.
                    break;
                }
                else
                {
                    // The weight-2 and weight-1 blocks follow each other. Since an item has one
                    // WeightIndex, at most one of them does anything for a given slot.
                    if (ItemProperty.WeightIndex == 2)
                    {
                        if (MaxWeight - Weight[i] == 4)
                        {
                            // Empty slot: the item takes the first half, subtracting
                            // ItemPositionWeightScale[0] from the slot base.
                            ItemProperty.SubPositionIndex = 3;
                            ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                            GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale[0];
                            ItemsInOne[i] = 3;
                            Weight[i] = 2;
                            ItemProperty.PositionIndex = i;
                            ItemValue++;

                            if (i == 0)
                            {
                                ItemObjects[0] = GetObject;
                            }
                            if (i == 1)
                            {
                                ItemObjects[4] = GetObject;
                            }
                            if (i == 2)
                            {
                                ItemObjects[8] = GetObject;
                            }
                            if (i == 3)
                            {
                                ItemObjects[12] = GetObject;
                            }
                            if (i == 4)
                            {
                                ItemObjects[16] = GetObject;
                            }
                            if (i == 5)
                            {
                                ItemObjects[20] = GetObject;
                            }
                            break;
                        }
                        // Half free: only the codes of a complete half, 3 or 13, lead to a branch.
                        if (MaxWeight - Weight[i] == 2)
                        {
                            if (ItemsInOne[i] == 3)
                            {
                                // SubPositionIndex 13 is what TakeItem subtracts later: 16 - 13
                                // leaves 3, the first half that is still held.
                                ItemProperty.SubPositionIndex = 13;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale[1];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 13)
                            {
                                // Code 3 joins the 13 already in the slot to make 16. If that 13
                                // came from two weight-1 items (codes 4 and 9, entries 4 * i + 2
                                // and 4 * i + 3), entry 4 * i is still free for this item.
                                ItemProperty.SubPositionIndex = 3;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale[0];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                        }
                    }
                    // Weight-1 block. Its free-space tests run from 4 down to 1, and each ends in
                    // a break when it places the item.
                    if (ItemProperty.WeightIndex == 1)
                    {
                        if (MaxWeight - Weight[i] == 4)
                        {
                            // An item alone in an empty slot takes code 1 and the first offset.
                            ItemProperty.SubPositionIndex = 1;
                            ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                            GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                            ItemsInOne[i] = 1;
                            Weight[i] = 1;
                            ItemProperty.PositionIndex = i;
                            ItemValue++;

                            if (i == 0)
                            {
                                ItemObjects[0] = GetObject;
                            }
                            if (i == 1)
                            {
                                ItemObjects[4] = GetObject;
                            }
                            if (i == 2)
                            {
                                ItemObjects[8] = GetObject;
                            }
                            if (i == 3)
                            {
                                ItemObjects[12] = GetObject;
                            }
                            if (i == 4)
                            {
                                ItemObjects[16] = GetObject;
                            }
                            if (i == 5)
                            {
                                ItemObjects[20] = GetObject;
                            }
                            break;
                        }
                        // Three units free means one weight-1 item is already in the slot. Its
                        // code tells which of the four sub-places to skip.
                        if (MaxWeight - Weight[i] == 3)
                        {
                            // Code 1 taken: this item takes code 2 and entry 4 * i + 1. The slot
                            // then reads 3, the same code a weight-2 item in the first half gives,
                            // so a later weight-2 item can go into the second half.
                            if (ItemsInOne[i] == 1)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 3;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 2)
                            {
                                // Code 2 taken: the first sub-place is free, so the item takes
                                // code 1 and entry 4 * i, which makes 3 as well.
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 3;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            // Sub-place 1 is free here, so the item takes code 1: 4 + 1 = 5 and 9
                            // + 1 = 10.
                            if (ItemsInOne[i] == 4)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 5;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 9)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 10;
                                Weight[i] = 2;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                        }
                        // Two units free. Every pair of taken codes has a branch here, so a
                        // weight-1 item always fits a half-full slot.
                        if (MaxWeight - Weight[i] == 2)
                        {
                            if (ItemsInOne[i] == 3)
                            {
                                // Code 3 (codes 1 and 2): the next free code is 4, using offset
                                // ItemPositionWeightScale2[2] and entry 4 * i + 2, so the slot
                                // reads 7.
                                ItemProperty.SubPositionIndex = 4;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[2];
                                ItemsInOne[i] = 7;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[2] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[6] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[10] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[14] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[18] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[22] = GetObject;
                                }
                                break;
                            }
                            // Code 5 (codes 1 and 4): code 2 is free, 5 + 2 = 7, entry 4 * i + 1.
                            if (ItemsInOne[i] == 5)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 7;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            // Code 10 (codes 1 and 9): code 2 is free, 10 + 2 = 12.
                            if (ItemsInOne[i] == 10)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 12;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            // Code 6 (codes 2 and 4) lacks code 1; this branch and the two after
                            // it, for 11 and 13, all add code 1 at entry 4 * i.
                            if (ItemsInOne[i] == 6)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 7;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 11)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 12;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            if (ItemsInOne[i] == 13)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 14;
                                Weight[i] = 3;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                        }
                        // One unit free: the remaining code is the one missing from 16, and the
                        // slot ends at 16 with Weight 4.
                        if (MaxWeight - Weight[i] == 1)
                        {
                            // Code 15 = 2 + 4 + 9, so code 1 is the last one free.
                            if (ItemsInOne[i] == 15)
                            {
                                ItemProperty.SubPositionIndex = 1;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[0];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[0] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[4] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[8] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[12] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[16] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[20] = GetObject;
                                }
                                break;
                            }
                            // Code 14 = 1 + 4 + 9, so code 2 is the last one free, at entry 4 * i
                            // + 1.
                            if (ItemsInOne[i] == 14)
                            {
                                ItemProperty.SubPositionIndex = 2;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[1];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[1] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[5] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[9] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[13] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[17] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[21] = GetObject;
                                }
                                break;
                            }
                            // Code 12 = 1 + 2 + 9, so code 4 is the last one free, at entry 4 * i
                            // + 2.
                            if (ItemsInOne[i] == 12)
                            {
                                ItemProperty.SubPositionIndex = 4;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[2];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[2] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[6] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[10] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[14] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[18] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[22] = GetObject;
                                }
                                break;
                            }
                            // Code 7 = 1 + 2 + 4 leaves code 9, which uses the fourth offset and
                            // entry 4 * i + 3.
                            if (ItemsInOne[i] == 7)
                            {
                                ItemProperty.SubPositionIndex = 9;
                                ItemPosition[i].y = YPosition[ItemProperty.ItemIndex];
                                GetObject.transform.localPosition = ItemPosition[i] - ItemPositionWeightScale2[3];
                                ItemsInOne[i] = 16;
                                Weight[i] = 4;
                                ItemProperty.PositionIndex = i;
                                ItemValue++;

                                if (i == 0)
                                {
                                    ItemObjects[3] = GetObject;
                                }
                                if (i == 1)
                                {
                                    ItemObjects[7] = GetObject;
                                }
                                if (i == 2)
                                {
                                    ItemObjects[11] = GetObject;
                                }
                                if (i == 3)
                                {
                                    ItemObjects[15] = GetObject;
                                }
                                if (i == 4)
                                {
                                    ItemObjects[19] = GetObject;
                                }
                                if (i == 5)
                                {
                                    ItemObjects[23] = GetObject;
                                }
                                break;
                            }
                        }
                    }
                }
            }


            // PositionIndex is set only in a placement branch, so it shows whether the loop placed
            // the item. This relies on it being -1 when the item arrives, as TakeItem leaves it;
            // any other starting value would take this branch even when no slot fit.
            if (ItemProperty.PositionIndex != -1)
            {
                // The player is told the item is placed only while InHand is true.
                if (Player.InHand)
                {
                    Player.ItemIsPlaced();
                }

                int BoxType = ItemProperty.ItemIndex;

                GetObject.transform.parent = gameObject.transform;

                // Types 1, 4, 5 and 18 to 21 get a solid BoxCollider, and types 2 and 3 a solid
                // MeshCollider. Other types keep their colliders as they are.
                if (BoxType == 1 || BoxType == 4 || BoxType == 5 || (BoxType >= 18 && BoxType <= 21))
                {
                    GetObject.GetComponent<BoxCollider>().enabled = true;
                    GetObject.GetComponent<BoxCollider>().isTrigger = false;
                }
                if (BoxType == 2 || BoxType == 3)
                {
                    GetObject.GetComponent<MeshCollider>().enabled = true;
                    GetObject.GetComponent<MeshCollider>().isTrigger = false;
                }

                // The order of these tests matters. Type 18 first gets (0, -90, 0) from the
                // 18-to-21 test and then (-90, 0, 0) from the last test, which wins. An ItemIndex
                // of 0 or below also falls under the first test.
                if (BoxType <= 3)
                {
                    GetObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                if (BoxType == 4)
                {
                    GetObject.transform.localRotation = Quaternion.Euler(-90, 90, 0);
                }
                if (BoxType == 5 || BoxType == 6 || (BoxType >= 18 && BoxType <= 21))
                {
                    GetObject.transform.localRotation = Quaternion.Euler(0, -90, 0);
                }
                if (BoxType == 18)
                {
                    GetObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                }

                // Stores the placed local pose on the item. eulerAngles comes back in the 0 to 360
                // range, so a -90 set above is stored as 270.
                ItemProperty.positionInPick = GetObject.transform.localPosition;
                ItemProperty.rotationInPick.x = GetObject.transform.localRotation.eulerAngles.x;
                ItemProperty.rotationInPick.y = GetObject.transform.localRotation.eulerAngles.y;
                ItemProperty.rotationInPick.z = GetObject.transform.localRotation.eulerAngles.z;

                // Gravity stays off with the body non-kinematic, as OnTriggerEnter set it, so the
                // item holds its slot position under the loader.
                GetObject.GetComponent<Rigidbody>().useGravity = false;
                GetObject.GetComponent<Rigidbody>().isKinematic = false;                

                // Links the item to this loader and marks it as loaded.
                ItemProperty.ItemLoad = this;
                ItemProperty.inItemLoad = true;

                Debug.Log("IsPlaced!");
            }
            else
            {
                // No slot fit. A held item goes back under the player's ItemPositionObject, with
                // gravity still off from OnTriggerEnter and its colliders as they were.
                if(Player.InHand == true)
                {
                    GetObject.transform.parent = Player.ItemPositionObject.transform;
                }
                else
                {
                    // Otherwise the item is released into the world with gravity on. Setting
                    // parent to null keeps its world position, and for the same types as above its
                    // colliders become solid.
                    GetObject.transform.parent = null;
                    GetObject.GetComponent<Rigidbody>().useGravity = true;
                    GetObject.GetComponent<Rigidbody>().isKinematic = false;

                    int BoxType = ItemProperty.ItemIndex;
                    if (BoxType == 1 || BoxType == 4 || BoxType == 5 || (BoxType >= 18 && BoxType <= 21))
                    {
                        GetObject.GetComponent<BoxCollider>().enabled = true;
                        GetObject.GetComponent<BoxCollider>().isTrigger = false;
                    }
                    if (BoxType == 2 || BoxType == 3)
                    {
                        GetObject.GetComponent<MeshCollider>().enabled = true;
                        GetObject.GetComponent<MeshCollider>().isTrigger = false;
                    }
                }
            }
        }
    }

    public void TakeItem()
    {
        Debug.Log("Taked");

        // ExitObject must be an item this loader placed, because its PositionIndex selects the
        // slot. With PositionIndex -1 the next line throws IndexOutOfRangeException.
        ItemPropertyScript ItemProperty = ExitObject.GetComponent<ItemPropertyScript>();

        // Subtracting the item's own weight and code leaves a sum that still describes the
        // remaining items, because every set of codes has a unique sum. Example: a slot holds
        // codes 1 and 4 (ItemsInOne 5, Weight 2). Taking the code-4 item leaves code 1 and Weight
        // 1, so the next weight-1 item takes code 2.
        Weight[ItemProperty.PositionIndex] -= ItemProperty.WeightIndex;
        ItemsInOne[ItemProperty.PositionIndex] -= ItemProperty.SubPositionIndex;
        ItemValue--;

        // Clears the first entry that holds ExitObject. The search covers the whole table, not
        // only the four entries of the item's slot.
        for (int i = 0; i < ItemObjects.Length; i++)
        {
            if (ItemObjects[i] == ExitObject)
            {
                ItemObjects[i] = null;
                break;
            }
        }

        // Resets the markers that PlaceItem reads: a PositionIndex of -1 is how PlaceItem tells an
        // unplaced item.
        ItemProperty.PositionIndex = -1;
        ItemProperty.SubPositionIndex = -1;
        ItemProperty.ItemLoad = null;

        ExitObject = null;
    }
}

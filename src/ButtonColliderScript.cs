/*
 * Updates an interactable object every frame from its ButtonName, the active and possible flags,
 * and the text pairs. It chooses ButtonText and toggles linked objects, colliders or the animator.
 * Other code sets active and possible, and Update only shows their effect. The exception is
 * "Car_Bag", which sets active from the tagged Player's PlayerScript.InHand. A ButtonName that
 * matches none of the cases does nothing.
 */
using UnityEngine;

public class ButtonColliderScript : MonoBehaviour
{
    public string ButtonName;
    public int ButtonNumber;
    public string ButtonText;
    public string ButtonTextNoActive;
    public string ButtonTextActive;
    public GameObject ButtonActive;
    public GameObject ButtonNoActive;
    public bool active;
    public bool possible = true;
    public Vector3 PositionActive;
    public Vector3 PositionNoActive;

    public void Update()
    {
        // Names are matched by exact, case-sensitive string comparison.
        if(ButtonName == "Seat")
        {
            if (possible)
            {
                if (active)
                {
                    ButtonText = ButtonTextActive;
                    ButtonActive.SetActive(true);
                    ButtonNoActive.SetActive(false);
                }
                else
                {
                    ButtonText = ButtonTextNoActive;
                    ButtonActive.SetActive(false);
                    ButtonNoActive.SetActive(true);
                }
            }
            else
            {
                // When the seat is not possible, both marker objects are hidden but ButtonText
                // keeps its last value.
                ButtonActive.SetActive(false);
                ButtonNoActive.SetActive(false);
            }
        }

        if (ButtonName == "SteeringWheel")
        {
            if (possible)
            {
                // Turning the BoxCollider off when not possible stops the wheel from being hit by
                // anything that relies on that collider.
                this.GetComponent<BoxCollider>().enabled = true;
                if (active)
                {
                    ButtonText = ButtonTextActive;
                }
                else
                {
                    ButtonText = ButtonTextNoActive;
                }
            }
            else
            {
                this.GetComponent<BoxCollider>().enabled = false;
            }
        }

        if (ButtonName == "Door")
        {
            if (active)
            {
                ButtonText = ButtonTextActive;
                // The Animator must have a bool parameter named "Active". It is set on every
                // frame, not only when the state changes.
                this.GetComponent<Animator>().SetBool("Active", true);
            }
            else
            {
                ButtonText = ButtonTextNoActive;
                this.GetComponent<Animator>().SetBool("Active", false);
            }
        }

        if (ButtonName == "Item_Box")
        {
            if (active)
            {
                ButtonText = ButtonTextActive;
            }
            else
            {
                ButtonText = ButtonTextNoActive;
            }
        }

        if (ButtonName == "Car_Bag")
        {
            // Runs a tag lookup every frame and needs an object tagged Player that has a
            // PlayerScript. It overwrites any active value set elsewhere.
            if (GameObject.FindWithTag("Player").GetComponent<PlayerScript>().InHand)
            {
                active = true;
            }
            else
            {
                active = false;
            }

            if (active)
            {
                ButtonText = ButtonTextActive;
            }
            else
            {
                ButtonText = ButtonTextNoActive;
            }
        }
    }
}

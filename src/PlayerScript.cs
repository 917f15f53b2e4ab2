using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public bool InHand;
    public int HandItemID; // ItemIndex предмета в руке
    public GameObject[] Can_Bar;
    public GameObject ItemPositionObject;
    public CarCanvasScript CarCanvas;

    // Предмет из руки лёг в кузов, рука снова пуста
    public void ItemIsPlaced()
    {
        InHand = false;
        HandItemID = 0;
    }

    // SystemScript has read the save in its Awake, so the saved control set is shown from the start.
    void Start()
    {
        ResetCarControl();
    }

    /// <summary>
    /// Shows the car controls of the chosen control set: ScrollObject has one entry per control
    /// set, and the others are hidden.
    /// </summary>
    public void ResetCarControl()
    {
        // Found here, not through CarCanvas.Sys, which is set only in CarCanvasScript.Start.
        SystemScript sys = GameObject.FindWithTag("SystemTag").GetComponent<SystemScript>();
        for (int i = 0; i < CarCanvas.ScrollObject.Length; i++)
        {
            CarCanvas.ScrollObject[i].SetActive(i == sys.ControlSet);
        }
    }
}

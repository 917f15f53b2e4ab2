using UnityEngine;

/// <summary>
/// An item or engine part. PositionIndex and SubPositionIndex stay -1 while it is in no slot of
/// the cargo bed or socket of the engine.
/// </summary>
public class ItemPropertyScript : MonoBehaviour
{
    public int ItemIndex;
    public int WeightIndex;
    public int Condition;
    public bool OnCar;
    public int PositionIndex = -1;
    public int SubPositionIndex = -1;
    public Vector3 positionInPick;
    public Vector3 rotationInPick;
    public ItemLoadScript ItemLoad;
    public bool inItemLoad;
}

using UnityEngine;

/// <summary>
/// On the car tagged Vehicle; hands the check of the player's hand on to the car's engine.
/// </summary>
public class CarBodyScript : MonoBehaviour
{
    public EngineScript Engine;

    public void CheckPlayerHand()
    {
        Engine.CheckPlayerHand();
    }
}

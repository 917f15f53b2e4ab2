using UnityEngine;

/// <summary>
/// The start key. ActionSound[0] is the engine starting, ActionSound[1] the starter cranking.
/// </summary>
public class ActionScript : MonoBehaviour
{
    public EngineScript Engine;
    public AudioSource[] ActionSound;

    // Кнопка ключа: глушит работающий двигатель, иначе крутит стартер и заводит, если можно
    public void TurnKey()
    {
        if (Engine.Car.isDrive)
        {
            Engine.Car.isDrive = false;
        }
        else if (Engine.StarterCanStart)
        {
            ActionSound[1].Play();
            if (Engine.EngineCanStart && !Engine.EngineIsDead)
            {
                ActionSound[0].Play();
                Engine.Car.isDrive = true;
                Engine.EngineStart();
            }
        }
    }
}

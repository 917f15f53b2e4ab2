using UnityEngine;

/// <summary>
/// The player's car: where the car controls and EngineScript's outputs meet. Turns them into wheel
/// torque, brake, steer angle, speed and engine sound volume.
/// </summary>
public class СarEngineScript : MonoBehaviour
{
    public SystemScript Sys;
    public PlayerScript Player;
    public CarCanvasScript CarCanvas;
    public ButtonCarControl CarButtons;
    public WheelCollider[] Wheels; // 0, 1 - передние (руль), 2, 3 - ведущие
    public AudioSource EngineSound;

    public float car_Fuel;
    public float car_Speed; // км/ч
    public float car_SpeedMax;
    public float car_WheelAngle;
    public float car_WheelAngleMax; // наибольший угол поворота колёс
    public float car_TorqueMax;
    public float car_BrakeMax;
    public bool isDrive; // двигатель работает
    public bool isDrag;
    public bool isAcceleration;
    public float car_AccelerationValue;
    public float MaxVolumeSet;
    public float[] MaxVolume;

    void Start()
    {
        // AdScript keeps the car's fuel and the saved fuel equal.
        car_Fuel = Sys.CarFuel;
    }

    void Update()
    {
        car_Speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        isAcceleration = CarCanvas.AccelerationValue;
        car_AccelerationValue = CarButtons.Vertical;

        // Sets 0 and 1 steer with the on-screen wheel, sets 2 and 3 with the steer keys (±10);
        // the axis buttons take over while they are held.
        float steer;
        if (Sys.ControlSet < 2)
        {
            steer = CarCanvas.WheelAngle / CarCanvas.WheelAngleMax;
        }
        else
        {
            steer = CarCanvas.WheelAngleInt / 10f;
        }
        if (CarButtons.Horizont != 0)
        {
            steer = CarButtons.Horizont;
        }
        car_WheelAngle = steer * car_WheelAngleMax;
        Wheels[0].steerAngle = car_WheelAngle;
        Wheels[1].steerAngle = car_WheelAngle;

        // Car_transfer 0 is reverse.
        float torque = 0;
        if (isDrive && car_Speed < car_SpeedMax)
        {
            if (isAcceleration)
            {
                torque = CarCanvas.Car_transfer == 0 ? -car_TorqueMax : car_TorqueMax;
            }
            else
            {
                torque = car_TorqueMax * car_AccelerationValue;
            }
        }
        Wheels[2].motorTorque = torque;
        Wheels[3].motorTorque = torque;

        float brake = CarCanvas.BrakeValue || isDrag ? car_BrakeMax : 0;
        for (int i = 0; i < Wheels.Length; i++)
        {
            Wheels[i].brakeTorque = brake;
        }

        if (isDrive)
        {
            if (!EngineSound.isPlaying)
            {
                EngineSound.Play();
            }
            EngineSound.volume = MaxVolumeSet;
        }
        else if (EngineSound.isPlaying)
        {
            EngineSound.Stop();
        }
    }
}

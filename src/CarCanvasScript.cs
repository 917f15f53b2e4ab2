/*
 * Holds the state of the on-screen driving controls: gas and brake flags set by UI event triggers,
 * the gear read from a scrollbar, and the steering angle. Start sets the steering range from
 * SystemScript.SteeringAngle. Each frame, Update reads the gear from the scrollbar that ControlSet
 * picks. For ControlSet 0 or 1 it copies the angle and range from a steering wheel. The button
 * steering value, WheelAngleInt, ramps toward ±10 while a direction is held and back to zero after
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarCanvasScript : MonoBehaviour {
    public bool AccelerationValue; // AccelerationValue - нажата ли кнопка газа.
    public bool BrakeValue;

    public bool KeyWheelUp; // keyWheelUp - отпущена ли кнопка поворота руля.
    public float WheelAngle; // wheelAngle - угол поворота руля.
    public float WheelAngleMax;
    public float WheelAngleInt;
    public int WheelSpeedRatio;
    public int WheelAngleIntDirection;

    public int Car_transfer;
    public SteeringWheelScript[] Steering;
    public Scrollbar[] Car_transfer_scroll; // Ссылка на скроллбар, который этим управляет.
    public GameObject[] ScrollObject;
    public SystemScript Sys;
    // Use this for initialization

    void Start () {
        Sys = GameObject.FindWithTag ("SystemTag").GetComponent<SystemScript> ();
        // SteeringAngle 0, 1 and 2 give ranges of 900, 360 and 180; with ControlSet below 2,
        // Update overwrites this every frame.
        if (Sys.SteeringAngle == 0) {
            WheelAngleMax = 900;
        }
        if (Sys.SteeringAngle == 1) {
            WheelAngleMax = 360;
        }
        if (Sys.SteeringAngle == 2) {
            WheelAngleMax = 180;
        }
    }

    // Update is called once per frame
    void Update () {
        // Проверяем значение скроллбара и присваиваем его переменной.
        Car_transfer = Mathf.RoundToInt (Car_transfer_scroll [Sys.ControlSet].value);
        // ControlSet indexes both arrays, so they must be long enough for every value it can take.
        if (Sys.ControlSet < 2) {
            WheelAngle = Steering [Sys.ControlSet].AngleRotation;
            WheelAngleMax = Steering [Sys.ControlSet].MaxAngle;
        }
        if (KeyWheelUp) {
            if (WheelAngleInt < 0) {
                WheelAngleInt += WheelSpeedRatio * Time.deltaTime;
            }
            if (WheelAngleInt > 0) {
                WheelAngleInt -= WheelSpeedRatio * Time.deltaTime;
            }
            // A step can jump past zero, so values within one of it are snapped to zero, and that
            // ends the return; at a ratio of 20 a release from 10 takes about half a second.
            if (WheelAngleInt > -1 && WheelAngleInt < 1) {
                WheelAngleInt = 0;
            }
            if (WheelAngleInt == 0) {
                KeyWheelUp = false;
            }
        }
        else {
            if (WheelAngleIntDirection != 0) {
                if (WheelAngleIntDirection == 1) {
                    // The limit check comes before the step, so the clamp below trims any
                    // overshoot past ±10.
                    if (WheelAngleInt < 10)
                        WheelAngleInt += WheelSpeedRatio * Time.deltaTime;
                }
                if (WheelAngleIntDirection == -1) {
                    if (WheelAngleInt > -10)
                        WheelAngleInt -= WheelSpeedRatio * Time.deltaTime;
                }
                WheelAngleInt = Mathf.Clamp (WheelAngleInt, -10, 10);
            }
        }
    }

    public void Acceleration (bool index) {
        AccelerationValue = index;
    }
    public void Brake (bool index) {
        BrakeValue = (index);
    }
    // Данные методы вызываются из соответствующих Event Trigger объектов
    public void KeyMove (int Direction) {
        // Pressing a direction cancels any return to centre still in progress.
        KeyWheelUp = false;
        WheelAngleIntDirection = Direction;
    }
    public void KeyUnMove () {
        WheelAngleIntDirection = 0;
        KeyWheelUp = true;
    }
}

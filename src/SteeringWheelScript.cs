/*
 * Turns pointer drags over a UI wheel image into an accumulated steering angle. OnDrag measures
 * each pointer step against the image centre and adds it to AngleRotation, clamped to ±MaxAngle,
 * where MaxAngle comes from Sys.SteeringAngle. Update applies that angle to the image's rotation.
 * When Sys.SteeringWheelBack is 1 and the pointer has been released, Update also eases the angle
 * back to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SteeringWheelScript : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    public SystemScript Sys;
    private float Angle;
    public Image joystick;
    private Vector2 inputVector;
    private Vector2 pos_last;
    public float AngleRotation;
    public float MaxAngle;
    public float Move;
    public float MoveX;
    public float MoveY;
    public float MoveRatio;
    public bool SteeringBack;
    public float SteeringBackSpeed;

    public void Start()
    {
        // Mode 0 allows 900 degrees, mode 1 allows 360 and mode 2 allows 180; any other value
        // keeps the inspector's MaxAngle. Update repeats this mapping, so a change to the setting
        // during play takes effect.
        if (Sys.SteeringAngle == 0)
        {
            MaxAngle = 900;
        }

        if (Sys.SteeringAngle == 1)
        {
            MaxAngle = 360;
        }

        if (Sys.SteeringAngle == 2)
        {
            MaxAngle = 180;
        }
    }

    // Функция, которая выполняется при начальном касании пальцем экрана
    public virtual void OnPointerDown(PointerEventData ped)
    {
        SteeringBack = false;
        OnDrag(ped);
    }

    // Функция, которая выполняется при поднятии пальца с экрана (при конце касания)
    public virtual void OnPointerUp(PointerEventData ped)
    {
        // (0,0) means there is no previous point, so the next drag starts without a jump.
        pos_last.x = 0;
        pos_last.y = 0;
        SteeringBack = true;
    }

    // Функция, которая выполняется при движении пальца по экрану
    public virtual void OnDrag(PointerEventData ped)
    {
        Vector2 pos;
        pos.x = ped.position.x - joystick.rectTransform.transform.position.x;
        pos.y = ped.position.y - joystick.rectTransform.transform.position.y;

        if (pos_last.x == 0 && pos_last.y == 0)
        {
            pos_last.x = pos.x;
            pos_last.y = pos.y;
        }

        // The signs are flipped by side so that motion around the centre always turns the same
        // way. For example, above the centre a move from x=10 to x=20 gives MoveX=+10, which is
        // clockwise.
        if (pos.y > 0)
        {
            MoveX = pos.x - pos_last.x;
        }

        if (pos.y < 0)
        {
            MoveX = pos_last.x - pos.x;
        }

        if (pos.x > 0)
        {
            MoveY = pos_last.y - pos.y;
        }

        if (pos.x < 0)
        {
            MoveY = pos.y - pos_last.y;
        }




        // Vertical motion counts half. MoveX 10 and MoveY 4 give Move 12; with MoveRatio 0.5 the
        // angle gains 6.
        Move = MoveX + MoveY / 2f;



        AngleRotation += Move * MoveRatio;
        if (AngleRotation < MaxAngle || AngleRotation > -MaxAngle)
        {
            AngleRotation = Mathf.Clamp(AngleRotation, -MaxAngle, MaxAngle);
        }




        pos_last.x = pos.x;
        pos_last.y = pos.y;





    }

    public void Update()
    {
        if (Sys.SteeringAngle == 0)
        {
            MaxAngle = 900;
        }

        if (Sys.SteeringAngle == 1)
        {
            MaxAngle = 360;
        }

        if (Sys.SteeringAngle == 2)
        {
            MaxAngle = 180;
        }

        // The angle is negated because a positive z rotation in Unity is counterclockwise, so a
        // positive AngleRotation shows as clockwise.
        joystick.rectTransform.transform.rotation = Quaternion.Euler(0, 0, -AngleRotation);

        if (Sys.SteeringWheelBack == 1)
        {
            if (SteeringBack == true)
            {
                // At 10 degrees or more both this branch and the 5-degree branch run, so one frame
                // removes 1.5 times SteeringBackSpeed. Between 5 and 10 degrees only half is
                // removed. With speed 4, an angle of 20 becomes 14. The step is per frame, not
                // scaled by time.
                if (AngleRotation >= 10)
                {
                    AngleRotation -= SteeringBackSpeed;
                }

                if (AngleRotation <= -10)
                {
                    AngleRotation += SteeringBackSpeed;
                }

                if (AngleRotation >= 5)
                {
                    AngleRotation -= SteeringBackSpeed / 2;
                }

                if (AngleRotation <= -5)
                {
                    AngleRotation += SteeringBackSpeed / 2;
                }

                // Inside ±5 degrees the wheel snaps to centre and the return stops.
                if (AngleRotation <= 5 && AngleRotation >= -5)
                {
                    AngleRotation = 0;
                    SteeringBack = false;
                }





            }
        }


    }
}

/*
 * Rotates a UI wheel by following a mouse or touch while Drag is set, which MouseDown and MouseUp
 * toggle. Each Update takes the pointer's offset from the wheel's position, compared with the
 * previous frame's offset. It turns the arc moved into degrees, using the circle at the pointer's
 * radius. The result accumulates in RWC, clamped to ±RWC_Max, and drives the wheel's z rotation.
 * MouseUp clears the stored previous offset, so the next drag starts without a jump.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class WheelSteering : MonoBehaviour
{

    public bool Drag;
    public RectTransform Wheel;
    public float Position_x;
    public float Position_y;
    public float Mouse_x;
    public float Mouse_y;
    [HideInInspector]
    public float XPos;
    [HideInInspector]
    public float PosX;
    public float Pos_x;
    [HideInInspector]
    public float YPos;
    [HideInInspector]
    public float PosY;
    public float Pos_y;
    public float DistanceAtCenter;
    public float LenghtOfCircle;
    public float RWC;
    public float KeySize_x;
    public float KeySize_y;
    public int FID;
    public int TC;
    public Vector2 Center;
    public bool Version;
    public int FingerOne = -1;
    public int FingerTwo = -1;
    public int RotationMaxNumb = 1;
    public int RWC_Max = 900;

    public void Start()
    {
        // The saved limit, or the field's own 900 while none is saved.
        RWC_Max = PlayerPrefs.GetInt("RWC_value", RWC_Max);
    }




    public void Update()
    {
        Position_x = Wheel.position.x;
        Position_y = Wheel.position.y;
        Center = new Vector2(Position_x - gameObject.GetComponent<RectTransform>().sizeDelta.x * gameObject.transform.localScale.x / 2, Position_y - gameObject.GetComponent<RectTransform>().sizeDelta.y * gameObject.transform.localScale.y / 2);
        if (Version == false)
        {
            TC = Input.touchCount;
            // With two or more touches, touch 0 steers if it lies inside this object's box,
            // otherwise touch 1 steers. Touches beyond index 1 are never read.
            if (TC > 1)
            {
            if (Input.GetTouch(0).position.x > Center.x & Input.GetTouch(0).position.x < Center.x + gameObject.GetComponent<RectTransform>().sizeDelta.x * gameObject.transform.localScale.x &
                Input.GetTouch(0).position.y > Center.y & Input.GetTouch(0).position.y < Center.y + gameObject.GetComponent<RectTransform>().sizeDelta.y * gameObject.transform.localScale.y)
                FID = 0;
            else FID = 1;

            }
            else
                FID = 0;
            // With no touches, Mouse_x and Mouse_y keep their last values.
            if (TC > 0)
            {
                Mouse_x = Input.GetTouch(FID).position.x - Position_x;
                Mouse_y = Input.GetTouch(FID).position.y - Position_y;
            }
        }
        if (Version == true)
        {
            Mouse_x = Input.mousePosition.x - Position_x;
            Mouse_y = Input.mousePosition.y - Position_y;
        }
        if (Drag == true)
        {
            // Both zero means a fresh drag, so the previous sample is seeded with the current one
            // and the first delta is zero.
            if (XPos == 0 & YPos == 0)
            {
                XPos = Mouse_x;
                YPos = Mouse_y;
            }
            PosX = Mouse_x;
            PosY = Mouse_y;
            DistanceAtCenter = Mathf.Sqrt(PosX * PosX + PosY * PosY);
            if (DistanceAtCenter < 0)
                DistanceAtCenter *= -1;
            // This is the circumference 2πr at the pointer's radius, so 360/circumference converts
            // pixels of arc into degrees, scaled by 3/4. At r=100 the circumference is about
            // 628.3, and a 10-pixel move gives 10×360/628.3 ≈ 5.73, times 0.75 ≈ 4.30 degrees.
            LenghtOfCircle = Mathf.PI * (DistanceAtCenter * 2);
            if (PosX != XPos)
            {
                // Above the centre, moving right makes Pos_x negative and raises RWC, which turns
                // clockwise. Below the centre the difference is reversed.
                if (Mouse_y > 0)
                {
                    Pos_x = (XPos - PosX);
                    Pos_x *= 360f / LenghtOfCircle;
                    Pos_x *= 3f / 4f;
                    RWC -= Pos_x * RotationMaxNumb;
                }
                if (Mouse_y <= 0)
                {
                    Pos_x = (PosX - XPos);
                    Pos_x *= 360f / LenghtOfCircle;
                    Pos_x *= 3f / 4f;
                    RWC -= Pos_x * RotationMaxNumb;
                }
            }
            if (PosY != YPos)
            {
                // Right of the centre, moving up lowers RWC, which turns counterclockwise. Left of
                // the centre this is mirrored.
                if (Mouse_x > 0)
                {
                    Pos_y = (PosY - YPos);
                    Pos_y *= 360f / LenghtOfCircle;
                    Pos_y *= 3f / 4f;
                    RWC -= Pos_y * RotationMaxNumb;
                }
                if (Mouse_x <= 0)
                {
                    Pos_y = (YPos - PosY);
                    Pos_y *= 360f / LenghtOfCircle;
                    Pos_y *= 3f / 4f;
                    RWC -= Pos_y * RotationMaxNumb;
                }
            }
            // The current offset becomes the previous sample for the next frame.
            XPos = Mouse_x;
            YPos = Mouse_y;
            if (RWC > RWC_Max)
                RWC = RWC_Max;
            if (RWC < -RWC_Max)
                RWC = -RWC_Max;
            // RWC is negated so that a positive value turns clockwise.
            Wheel.transform.rotation = Quaternion.Euler(0, 0, -RWC);
        }

    }
    public void MouseDown()
    {
        Drag = true;
    }
    public void MouseUp()
    {
        Drag = false;
        PosX = 0;
        XPos = 0;
        Pos_x = 0;
        PosY = 0;
        YPos = 0;
        Pos_y = 0;
        DistanceAtCenter = 0;
        LenghtOfCircle = 0;
    }
}

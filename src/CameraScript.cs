/*
 * A chase camera for the car this component is on. Update copies the toggle into CameraFreeMode.
 * FixedUpdate calls CameraPosition, which reads the car's СarEngineScript speed and wheel angle.
 * It widens the field of view and pulls the camera back as speed rises. It eases cameraAngle
 * toward a target yaw the short way round the circle. It then rotates ParentCamera and places
 * MainCamera locally. In free mode the target yaw comes from the scrollbar instead of the car.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public bool CameraFreeMode;
    public Camera MainCamera;
    public GameObject ParentCamera;
    public UnityEngine.UI.Scrollbar CameraScrollbar;
    public UnityEngine.UI.Toggle CameraScrollkey;

    public float cameraDistanceMin;
    public float cameraDistanceRatio;
    public float cameraDistanceRatioMax = 0.1f;
    public float cameraDistanceRatioSpeed = 1000f;

    public float cameraHeightRatio;
    public float cameraHeight;

    public float cameraAngleRatio;
    public float cameraAngle;
    public float cameraAngleSpeed;
    public float cameraAngleSpeedRatio = 20f;
    public float cameraAngleCar;

    public WheelHit wheelHit;

    public float cameraFOVMin = 60f;
    public float cameraFOVMax = 70f;

    public void Start()
    {
        cameraAngle = this.gameObject.transform.rotation.eulerAngles.y;
        MainCamera.fieldOfView = cameraFOVMin;
    }

    public void Update()
    {
        CameraFreeMode = CameraScrollkey.isOn;
    }

    public void FixedUpdate()
    {
        CameraPosition();
    }

    public void CameraPosition()
    {
        // At 5 or below, distance and field of view keep their last values and are not reset. At
        // half of car_SpeedMax the field of view is 60 + 0.5 * 10 = 65.
        if(gameObject.GetComponent<СarEngineScript>().car_Speed > 5f)
        {
            // For example, a speed of 50 gives 50 / 1000 = 0.05. The value is capped at
            // cameraDistanceRatioMax further down.
            cameraDistanceRatio = gameObject.GetComponent<СarEngineScript>().car_Speed / cameraDistanceRatioSpeed;
            MainCamera.fieldOfView = cameraFOVMin + (gameObject.GetComponent<СarEngineScript>().car_Speed / gameObject.GetComponent<СarEngineScript>().car_SpeedMax) * (cameraFOVMax - cameraFOVMin);

        }

        Vector3 _euler = gameObject.transform.rotation.eulerAngles;
        if (CameraFreeMode)
        {
            // Scrollbar values 0..1 map to -90..270 degrees. Negative results are wrapped below.
            cameraAngleCar = CameraScrollbar.value * 360f - 90f;
        }
        else
        {
            cameraAngleCar = _euler.y + (gameObject.GetComponent<СarEngineScript>().car_WheelAngle * cameraAngleRatio);
        }

        // Each step covers 1/cameraAngleSpeedRatio of the shorter gap, so the approach slows as it
        // gets close. For example, with the angle at 350 and the target at 10, the wrapped gap is
        // 20, so the angle moves +1 to 351. At a gap of exactly 180, neither inner branch runs.
        if (cameraAngle != cameraAngleCar)
        {
            if (cameraAngle > cameraAngleCar)
            {
                if (cameraAngle - cameraAngleCar < 360f - (cameraAngle - cameraAngleCar))
                {
                    cameraAngleSpeed = (cameraAngle - cameraAngleCar) / cameraAngleSpeedRatio;
                    cameraAngle -= cameraAngleSpeed;
                }
                if (cameraAngle - cameraAngleCar > 360f - (cameraAngle - cameraAngleCar))
                {
                    cameraAngleSpeed = (360f - (cameraAngle - cameraAngleCar)) / cameraAngleSpeedRatio;
                    cameraAngle += cameraAngleSpeed;
                }
            }
            else
            {
                if (cameraAngleCar - cameraAngle < 360f - (cameraAngleCar - cameraAngle))
                {
                    cameraAngleSpeed = (cameraAngleCar - cameraAngle) / cameraAngleSpeedRatio;
                    cameraAngle += cameraAngleSpeed;
                }
                if (cameraAngleCar - cameraAngle > 360f - (cameraAngleCar - cameraAngle))
                {
                    cameraAngleSpeed = (360f - (cameraAngleCar - cameraAngle)) / cameraAngleSpeedRatio;
                    cameraAngle -= cameraAngleSpeed;
                }
            }
        }

        // Wrapping comes after the easing step and adds or subtracts 360 only once, so it assumes
        // values stay within one turn of range.
        if(cameraAngleCar > 360f)
        {
            cameraAngleCar -= 360f;
        }
        if(cameraAngleCar < 0)
        {
            cameraAngleCar += 360f;
        }

        if (cameraAngle > 360f)
        {
            cameraAngle -= 360f;
        }
        if (cameraAngle < 0)
        {
            cameraAngle += 360f;
        }

        ParentCamera.transform.rotation = Quaternion.Euler(_euler.x, cameraAngle, gameObject.transform.rotation.eulerAngles.z);

        if (cameraDistanceRatio > cameraDistanceRatioMax)
        {
            cameraDistanceRatio = cameraDistanceRatioMax;
        }
        // Pull-back moves the camera along local z to cameraDistanceMin minus the ratio. The
        // height is the sum of the two height fields.
        MainCamera.transform.localPosition = new Vector3(0f, cameraHeight + cameraHeightRatio, cameraDistanceMin - cameraDistanceRatio);
    }
}

/*
 * Drives a car toward a target object each frame. It aims the LockAt marker at PointPath and turns
 * that heading into a clamped front-wheel steer angle. It sets a speed cap from how sharp the turn
 * is and applies rear-wheel motor or brake torque against the Rigidbody's speed. ColliderZone_1
 * reporting not free forces a full stop, and CarWheelDamping then snaps the visible wheels onto
 * the ground. Wheel indices 0 and 1 are front, 2 and 3 are rear.
 */
using System;
using UnityEngine;
[Serializable]
public class TraficCar : MonoBehaviour
{

  [Header("Путь движения машины")]
  public GameObject PointPath;
  [Header("Ориентир для машины")]
  public GameObject LockAt;
  [Header("Зона для детекции столкновения")]
  public CheckCollisionScript ColliderZone_1;
  public CheckCollisionScript ColliderZone_2;

  public int carNumber;

  public RaycastHit[] ColliderRay = new RaycastHit[4];
  [Header("Колёса")]
  public WheelCollider[] WheelCollidersCar;
  public Transform[] Wheels;
  public Vector3[] WheelPositionStart;
  /// <summary>
  /// Gap subtracted from the ground hit height when a visible wheel is placed.
  /// </summary>
  public float WheelRationY;
  [Header("Параметры машины")]
  public float Angle;
  public float Distance;
  public float ModernRatio;
  public int maxTorque;
  public int maxBrake;
  public float maxSpeed;
  public float maxSpeedRatio;
  public float Speed;
  public bool IsDrive,Brake;
  public bool Stop;
  private void Update()
  {

    // maxSpeed is taken from maxSpeedRatio every frame before any use, Brake quarters it (a ratio
    // of 8 gives 2), and the turn limit the previous frame left in it caps it.
    if (Brake)
      maxSpeed = Mathf.Min(maxSpeedRatio / 4, maxSpeed);
    else
      maxSpeed = Mathf.Min(maxSpeedRatio, maxSpeed);

    // Stop here still holds the previous frame's value, since it is refreshed from ColliderZone_1
    // further down.
    if (IsDrive && PointPath != null && !Stop)
    {
      if (gameObject.GetComponent<Rigidbody>().velocity.magnitude < maxSpeed)
      {
        WheelCollidersCar[2].motorTorque = maxTorque;
        WheelCollidersCar[3].motorTorque = maxTorque;
      }
      else
      {
        WheelCollidersCar[2].motorTorque = 0;
        WheelCollidersCar[3].motorTorque = 0;
      }
    }
    else
    {
      WheelCollidersCar[2].motorTorque = 0;
      WheelCollidersCar[3].motorTorque = 0;
    }
    //Тормоз
    if (maxSpeed < gameObject.GetComponent<Rigidbody>().velocity.magnitude * 0.75f)
    {
      // Half brake applies when the cap is below three quarters of the speed: a cap of 2 at speed
      // 4 brakes, since 2 < 3.
      WheelCollidersCar[2].brakeTorque = maxBrake * 0.5f;
      WheelCollidersCar[3].brakeTorque = maxBrake * 0.5f;
    }
    else
    {
      WheelCollidersCar[2].brakeTorque = 0;
      WheelCollidersCar[3].brakeTorque = 0;
    }
      // A blocked zone sets Stop, which replaces the half brake with full maxBrake below.
      if (!ColliderZone_1.isFree)
    {
      Stop = true;
    }
    else
    {
      Stop = false;
    }

    if (Stop)
    {
      WheelCollidersCar[2].brakeTorque = maxBrake;
      WheelCollidersCar[3].brakeTorque = maxBrake;
    }
    // Without a stop, the speed brake set above stays on.
    else if (maxSpeed >= gameObject.GetComponent<Rigidbody>().velocity.magnitude * 0.75f)
    {
      WheelCollidersCar[2].brakeTorque = 0;
      WheelCollidersCar[3].brakeTorque = 0;
    }
    if (PointPath != null)
      LockAt.transform.LookAt(PointPath.transform);
    Angle = LockAt.transform.localRotation.eulerAngles.y;

    // eulerAngles.y is in 0..360: 200 becomes -43, 330 becomes -30 and 90 becomes 43.
    if (Angle < 317 && Angle > 180)
      Angle = -43;
    if (Angle >= 317)
      Angle -= 360;
    if (Angle > 43 && Angle < 180)
      Angle = 43;
    if (PointPath != null)
      Distance = Vector3.Distance(LockAt.transform.position, PointPath.transform.position);
    // Between 3 and 10 units from the target the steer is halved, so 40 becomes 20.
    if (Distance <= 10f && Distance >= 3f)
      Angle = Angle * 0.5f;
    // Turns past 35 degrees either way set the cap to 2, otherwise 4; the clamp at the top of the
    // next Update applies it.
    if (Angle < -35 || Angle > 35 && Angle < 180)
    {
      maxSpeed = 2f;
    }
    else
    {
      maxSpeed = 4f;
    }
    // Only the front colliders steer, and only visible wheels 0 and 1 turn with them.
    WheelCollidersCar[0].steerAngle = Angle;
    WheelCollidersCar[1].steerAngle = Angle;
    Wheels[0].transform.localRotation = Quaternion.Euler(0, Angle, 0);
    Wheels[1].transform.localRotation = Quaternion.Euler(0, Angle, 0);
    CarWheelDamping();
    Speed = gameObject.GetComponent<Rigidbody>().velocity.magnitude;
  }
  /// <summary>
  /// Casts down from each of the four wheel colliders as far as the radius plus 0.1. On a hit, the
  /// visible wheel keeps the collider's x and z and sits WheelRationY below the hit point;
  /// otherwise it returns to its parent's origin.
  /// </summary>
  public void CarWheelDamping()
  {
    for (int i = 0; i < 4; i++)
    {
      if (Physics.Raycast(WheelCollidersCar[i].transform.position, -WheelCollidersCar[i].transform.up, out ColliderRay[i], WheelCollidersCar[i].radius + 0.1f))
      {
        Debug.DrawRay(WheelCollidersCar[0].transform.position, -WheelCollidersCar[0].transform.up * WheelCollidersCar[0].radius * 1.4f, Color.black);
        Wheels[i].transform.position = new Vector3(WheelCollidersCar[i].transform.position.x, ColliderRay[i].point.y - WheelRationY, WheelCollidersCar[i].transform.position.z);
      }
      else
      {
        Wheels[i].transform.localPosition = Vector3.zero;
        Debug.Log("Fail Collision");

      }

    }
  }
}

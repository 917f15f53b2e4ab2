/*
 * Drives the traffic car by moving its path point and feeding trigger events to its front zone and
 * to the path point. TraficCar steers its front wheels toward PathPoint, sets maxSpeed from how
 * sharp the turn is, and brakes when the front zone is not free. CheckCollisionScript counts only
 * some of the objects entering the zone, and PointTraficScript moves the point along the waypoints
 * when the car it belongs to reaches it.
 */
using UnityEngine;
using Xunit;

public class TrafficTests
{
    static TraficCar Traffic => Game.Get<TraficCar>("TrafficCar");
    static CheckCollisionScript Front => Game.Get<CheckCollisionScript>("FrontZone");

    [Fact]
    public void TheTrafficCarSteersTowardItsPointWithin43DegreesAndSlowsInTurns()
    {
        using var game = new Game();
        // Wheels 0 and 1 steer, and wheels 2 and 3 carry motor and brake torque; at rest the car
        // drives with 300 torque and a limit of 4.
        Assert.Equal(0f, Traffic.WheelCollidersCar[0].steerAngle, 2);
        Assert.Equal(300f, Traffic.WheelCollidersCar[2].motorTorque);
        Assert.Equal(4f, Traffic.maxSpeed);

        // (point, steer angle, speed limit after the turn check): sharp right, slight right, near.
        var cases = new[] { ("90,0,1", 43f, 2f), ("51,0,31", 20.1f, 4f), ("45,0,5", 21.5f, 4f), ("37,0,6", -15.5f, 4f) };
        foreach (var (point, angle, speed) in cases)
        {
            game.Run("set PathPoint Transform position " + point);
            game.Frame();
            Assert.Equal(angle, Traffic.WheelCollidersCar[1].steerAngle, 1);
            // The limit returns to 4 after the sharp case, so it is worked out again every frame
            // from the current angle.
            Assert.Equal(speed, Traffic.maxSpeed);
        }
        game.Run("set PathPoint Transform position -10,0,1");
        game.Frame();
        // A point behind and to the left clamps the angle at −43, the same limit as on the right.
        Assert.Equal(-43f, Traffic.WheelCollidersCar[0].steerAngle);

        // In a sharp turn the limit of 2 holds from the next frame: no torque, and the speed brake.
        game.Run("set TrafficCar Rigidbody velocity 0,0,3");
        game.Frame();
        Assert.Equal(0f, Traffic.WheelCollidersCar[2].motorTorque);
        // A speed of 3 against the limit of 2 drops the motor torque to 0 and brakes with 400.
        Assert.Equal(400f, Traffic.WheelCollidersCar[3].brakeTorque);

        // Wheel meshes sit on the ground under them, and go back to their collider without it.
        Assert.Equal(0.35f, Game.Obj("TrafficWheelMesh0").transform.position.y, 4);
        game.Run("call Ground GameObject SetActive false");
        game.Frame();
        // With the ground gone, the mesh goes back to the local origin of its collider.
        Assert.Equal(Vector3.zero, Game.Obj("TrafficWheelMesh3").transform.localPosition);

        // With no point to follow, the frame still runs through.
        game.Run("set TrafficCar TraficCar PointPath null");
        game.Run("set TrafficCar Rigidbody velocity 0,0,1");
        game.Frame();
        // Speed still reports the body velocity.
        Assert.Equal(1f, Traffic.Speed);
    }

    [Fact]
    public void ItBrakesToAStopWhileItsFrontZoneHoldsACarOrThePlayer()
    {
        using var game = new Game();
        game.Run("trigger FrontZone enter Player");
        game.Frame();
        Assert.True(Traffic.Stop);
        // A held zone stops the car with a brake torque of 800, twice the speed brake.
        Assert.Equal(800f, Traffic.WheelCollidersCar[3].brakeTorque);
        game.Frame();
        Assert.Equal(0f, Traffic.WheelCollidersCar[2].motorTorque);

        game.Run("trigger FrontZone enter CargoBed");
        game.Run("trigger FrontZone enter Ground");
        game.Run("trigger FrontZone enter PathPoint");
        // The Player and CargoBed are counted, while Ground and PathPoint are not, which leaves 2.
        Assert.Equal(2, Front.AmountObjects);
        game.Run("trigger FrontZone exit Player");
        game.Run("trigger FrontZone stay CargoBed");
        // A stay event does not add to the count, so after the Player leaves only CargoBed
        // remains.
        Assert.Equal((1, false), (Front.AmountObjects, Front.isFree));
        game.Frame();
        Assert.True(Traffic.Stop);

        game.Run("trigger FrontZone exit CargoBed");
        game.Frame();
        game.Frame();
        Assert.True(Front.isFree);
        Assert.False(Traffic.Stop);
        // Two frames after the zone empties, the car releases its brakes and drives with 300
        // again.
        Assert.Equal(0f, Traffic.WheelCollidersCar[2].brakeTorque);
        Assert.Equal(300f, Traffic.WheelCollidersCar[2].motorTorque);

        // Any object tagged as a vehicle is counted out as it was counted in.
        game.Run("set Box0 GameObject tag Vehicle");
        game.Run("trigger FrontZone enter Box0");
        game.Run("trigger FrontZone exit Box0");
        // Vehicle tagging is checked on exit as on entry, so the count returns to zero and the
        // zone is free.
        Assert.True(Front.isFree);
    }

    [Fact]
    public void ThePathPointMovesOnWhenItsOwnCarReachesItAndWraps()
    {
        using var game = new Game();
        game.Run("trigger PathPoint enter TrafficCar");
        Assert.Equal(1, Game.Get<PointTraficScript>("PathPoint").NumberOfPath);
        Assert.Equal(Game.Obj("Waypoint1").transform.position, Game.Obj("PathPoint").transform.position);
        for (int i = 0; i < 3; i++)
        {
            game.Run("trigger PathPoint enter TrafficCar");
        }
        // One entry plus three more, four in all, bring the point back to Waypoint0, so the path
        // has four waypoints.
        Assert.Equal(Game.Obj("Waypoint0").transform.position, Game.Obj("PathPoint").transform.position);

        game.Run("set TrafficCar TraficCar carNumber 1");
        game.Run("trigger PathPoint enter TrafficCar");
        game.Run("trigger PathPoint enter Car");
        // Once carNumber is 1 the car no longer belongs to this point, so neither it nor Car moves
        // it on.
        Assert.Equal(0, Game.Get<PointTraficScript>("PathPoint").NumberOfPath);
    }
}

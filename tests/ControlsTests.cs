/*
 * Follows player input from the car canvas, the axis buttons and the steer keys to the car's
 * wheels, and the car's speed and turn to the chase camera. Each test changes one input through
 * commands, steps Frame or Wait, and reads CarCanvasScript, ButtonCarControl, СarEngineScript or
 * CameraScript. Steering checks read the car only after a second frame. Screen size is static, so
 * the test that changes it puts back 1280 by 720 in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlsTests
{
    static CarCanvasScript CarCanvas => Game.Get<CarCanvasScript>("CarCanvas");
    static СarEngineScript Car => Game.Get<СarEngineScript>("Car");

    [Fact]
    public void GearScrollWheelSteerKeysAndPedalsReachTheCar()
    {
        using var game = new Game();
        game.Run("set GearScroll0 Scrollbar value 0");
        game.Frame();
        // Scrollbar value 0 selects transfer 0, the gear that drives the rear wheels backwards in
        // the torque test.
        Assert.Equal(0, CarCanvas.Car_transfer);

        // Control set 0: 50 px to the right above the wheel's centre turns it 50 degrees.
        game.Run("touch SteeringWheel0 down 200 300");
        game.Run("touch SteeringWheel0 drag 250 300");
        game.Frame();
        // WheelAngleMax of 900 degrees spans the car's 35-degree lock, so 50 degrees gives 50/900
        // × 35, about 1.94.
        Assert.Equal((50f, 900f), (CarCanvas.WheelAngle, CarCanvas.WheelAngleMax));
        game.Frame();
        Assert.Equal(50f / 900f * 35f, Car.car_WheelAngle, 3);
        game.Run("touch SteeringWheel0 up 250 300");
        game.Wait(0.1f);
        // Released with spring-back on, the wheel is back at 0 within 0.1 seconds.
        Assert.Equal(0f, CarCanvas.WheelAngle);

        // The setting limits the wheel to 180 degrees, and with spring-back off it stays there.
        game.Run("set System SystemScript SteeringAngle 2");
        game.Run("set System SystemScript SteeringWheelBack 0");
        game.Frame();
        game.Run("touch SteeringWheel0 down 200 300");
        game.Run("touch SteeringWheel0 drag 1200 300");
        game.Run("touch SteeringWheel0 up 1200 300");
        game.Wait(0.5f);
        Assert.Equal((180f, 180f), (CarCanvas.WheelAngle, CarCanvas.WheelAngleMax));
        Assert.Equal(-180f, Game.Obj("SteeringWheel0").transform.rotation.eulerAngles.z - 360f, 3);

        // Control set 2: the steer keys ramp to 10 and ease back to centre.
        game.Run("set System SystemScript ControlSet 2");
        game.Run("call CarCanvas CarCanvasScript KeyMove -1");
        game.Wait(0.5f);
        Assert.Equal(-10f, CarCanvas.WheelAngleInt);
        // WheelAngleInt spans -10 to 10 across the 35-degree lock: -10 gives -35, and 5 gives 17.5
        // in the torque test.
        Assert.Equal(-35f, Car.car_WheelAngle, 3);
        game.Run("set CarCanvas CarCanvasScript WheelAngleInt -9.7");
        game.Run("call CarCanvas CarCanvasScript KeyUnMove");
        game.Wait(0.5f);
        // KeyUnMove eases -9.7 back to exactly 0 within half a second and clears KeyWheelUp.
        Assert.Equal(0f, CarCanvas.WheelAngleInt);
        Assert.False(CarCanvas.KeyWheelUp);

        game.Run("call CarCanvas CarCanvasScript Acceleration true");
        game.Run("call CarCanvas CarCanvasScript Brake true");
        game.Frame();
        Assert.True(Car.isAcceleration);
        // Brake puts car_BrakeMax on every wheel, the undriven front ones included.
        Assert.All(Car.Wheels, w => Assert.Equal(Car.car_BrakeMax, w.brakeTorque));
    }

    [Fact]
    public void AxisButtonsScaleToTheScreenAndRampToOneAndBack()
    {
        Screen.width = 1920;
        Screen.height = 1200;
        try
        {
            using var game = new Game();
            // 1.5 matches 1920/1280, not 1200/720, which would be about 1.67.
            Assert.Equal(1.5f, Game.Obj("AxisLayout").transform.localScale.x, 4);
            Assert.Equal((1920f, 1200f), (Game.Obj("AxisShade").transform.localScale.x, Game.Obj("AxisShade").transform.localScale.y));

            var buttons = Game.Get<ButtonCarControl>("AxisButtons");
            game.Run("set AxisButtons ButtonCarControl AxisY 1");
            game.Run("set AxisButtons ButtonCarControl AxisX -1");
            game.Wait(0.1f);
            // After 0.1 seconds Vertical is about 0.6, and by 0.3 seconds it has reached 1.
            Assert.InRange(buttons.Vertical, 0.55f, 0.65f);
            game.Wait(0.2f);
            Assert.Equal((1f, -1f), (buttons.Vertical, buttons.Horizont));
            Assert.Equal(1f, Car.car_AccelerationValue);
            Assert.Equal(-35f, Car.car_WheelAngle);

            game.Run("set AxisButtons ButtonCarControl AxisY 0");
            game.Run("set AxisButtons ButtonCarControl AxisX 0");
            game.Wait(0.3f);
            Assert.Equal((0f, 0f), (buttons.Vertical, buttons.Horizont));
            Assert.Equal(0f, Car.car_WheelAngle);
        }
        finally
        {
            Screen.width = 1280;
            Screen.height = 720;
        }
    }

    [Fact]
    public void TheCarTurnsControlsAndEngineIntoTorqueBrakeSteerSpeedAndSound()
    {
        using var game = new Game();
        WheelCollider[] wheels = Car.Wheels;
        game.Run("call CarCanvas CarCanvasScript Acceleration true");
        game.Wait(0.1f);
        // With the engine off the pedal gives no torque and no engine sound.
        Assert.Equal(0f, wheels[2].motorTorque);
        Assert.False(Car.EngineSound.isPlaying);

        game.Run("call StartKey ActionScript TurnKey");
        game.Wait(0.1f);
        // Running, the pedal drives only the rear wheels, 2 and 3, at 900 each, and the engine
        // sound plays at 0.5.
        Assert.Equal((900f, 900f), (wheels[2].motorTorque, wheels[3].motorTorque));
        Assert.Equal(0f, wheels[0].motorTorque);
        Assert.True(Car.EngineSound.isPlaying);
        Assert.Equal(0.5f, Car.EngineSound.volume);

        game.Run("set GearScroll0 Scrollbar value 0");
        game.Frame();
        Assert.Equal(-900f, wheels[2].motorTorque);

        game.Run("call CarCanvas CarCanvasScript Acceleration false");
        game.Run("set AxisButtons ButtonCarControl AxisY -1");
        game.Wait(0.3f);
        // Without the pedal, AxisY -1 gives the same -900 once its 0.3-second ramp is done.
        Assert.Equal(-900f, wheels[3].motorTorque);

        game.Run("set Car Rigidbody velocity 0,0,30");
        game.Frame();
        // 30 m/s reads as 108, so car_Speed is in km/h (30 × 3.6); at that speed the drive torque
        // drops to 0.
        Assert.Equal(108f, Car.car_Speed, 3);
        Assert.Equal(0f, wheels[2].motorTorque);

        Assert.Equal(0f, wheels[1].brakeTorque);
        game.Run("set Car СarEngineScript isDrag true");
        game.Frame();
        // isDrag brakes all four wheels with 1500 each, where wheel 1 had none.
        Assert.All(wheels, w => Assert.Equal(1500f, w.brakeTorque));

        // Control sets 1 and 3 steer with the second wheel and with the keys.
        game.Run("set System SystemScript ControlSet 1");
        game.Run("touch SteeringWheel1 down 1080 300");
        game.Run("touch SteeringWheel1 drag 1170 300");
        game.Frame();
        game.Frame();
        // 90 px on the second wheel gives 90/900 × 35 = 3.5 degrees.
        Assert.Equal(90f / 900f * 35f, Car.car_WheelAngle, 3);
        game.Run("set System SystemScript ControlSet 3");
        game.Run("set CarCanvas CarCanvasScript WheelAngleInt 5");
        game.Frame();
        Assert.Equal(17.5f, Car.car_WheelAngle, 3);
        Assert.Equal(17.5f, wheels[0].steerAngle, 3);

        game.Run("call StartKey ActionScript TurnKey");
        game.Frame();
        // A second turn of the key stops the engine and its sound.
        Assert.False(Car.EngineSound.isPlaying);
    }

    [Fact]
    public void TheChaseCameraTurnsTheShortWayWidensAndPullsBackWithSpeed()
    {
        using var game = new Game();
        var camera = Game.Get<CameraScript>("Car");
        Transform main = Game.Obj("MainCamera").transform;
        game.Run("set Car Rigidbody velocity 0,0,12.5");
        game.Wait(0.05f);
        // At 12.5 m/s the field of view is 65 and the camera sits 2.5 up and 6.045 back.
        Assert.Equal(65f, camera.MainCamera.fieldOfView, 3);
        Assert.Equal(-6.045f, main.localPosition.z, 3);
        Assert.Equal(2.5f, main.localPosition.y, 3);
        game.Run("set Car Rigidbody velocity 0,0,50");
        game.Wait(0.05f);
        Assert.Equal(-6.1f, main.localPosition.z, 3);

        // From 0 toward 350 the short way is down through 0.
        game.Run("set Car Transform rotation 0,350,0");
        game.Frame();
        // One frame moves the angle 0.5 degrees, from 0 to 359.5, the short way.
        Assert.Equal(359.5f, camera.cameraAngle, 3);
        game.Wait(3);
        Assert.Equal(350f, Game.Obj("CameraParent").transform.rotation.eulerAngles.y, 1);

        // The toggle switches free mode, which follows the scrollbar: 0.5 is 90 degrees, the short way up through 360.
        game.Run("set CameraToggle Toggle isOn true");
        game.Run("set CameraBar Scrollbar value 0.5");
        // Update reads the toggle after that frame's FixedUpdate, so the camera turns from the next.
        game.Frame();
        Assert.Equal(350f, camera.cameraAngle, 1);
        game.Frame();
        // Then 5 degrees a frame, 350 to 355, on the way up through 360 to 90.
        Assert.Equal(355f, camera.cameraAngle, 1);
        game.Wait(3);
        Assert.Equal(90f, camera.cameraAngle, 1);
    }
}

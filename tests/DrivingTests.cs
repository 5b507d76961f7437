/*
 * xUnit tests that play level 1 through the example host's typed commands, then read the truck's
 * scripts and components by object name. Each test starts from GameTest.Play, which clicks the
 * level's menu button and waits 0.1 s. Theories run once with the default LinuxPlayer, where the
 * pointer is the left mouse button, and once as Android, where it is a single touch. The host
 * stands in for physics: "speed" sets the velocity and wheel rpm the truck reads, and "hit" sends
 * it a collision.
 */
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest {
    static WheelCollider Wheel => Get<WheelCollider>("MiddleLeftWheel");

    [Theory, InlineData(null), InlineData("Android")]
    public void ThePedalsDriveAndBrakeTheMiddleWheels(string platform) {
        Play(1, platform);
        Assert.Equal(Get<Transform>("CenterOfMass").localPosition, Get<Rigidbody>("Camion").centerOfMass);
        host.Do("press Acelerador");
        host.Do("wait 0.1");
        // 4.31 is the first gear ratio set in Scenes.
        Assert.Equal(230 / 4.31f, Wheel.motorTorque, 3);
        Assert.Equal(230 / 4.31f, Get<WheelCollider>("MiddleRightWheel").motorTorque, 3);
        Assert.Equal(0, Wheel.brakeTorque);
        host.Do("speed 7 0");
        Assert.Equal(0, Wheel.motorTorque);
        host.Do("release");
        host.Do("press Freno");
        host.Do("wait 0.1");
        Assert.Equal(1000, Wheel.brakeTorque);
    }

    [Fact]
    public void KeysDriveAndBrakeTheIdleBrakeHoldsAndAnEndedLevelBrakesFully() {
        Play(1);
        // W is held for 5 frames and released with no frame after, so the torque read is the one
        // set while the key was held.
        host.Do("key W 0.1");
        Assert.Equal(230 / 4.31f, Wheel.motorTorque, 3);
        host.Do("key S 0.1");
        Assert.Equal(1000, Wheel.brakeTorque);
        host.Do("wait 0.1");
        Assert.Equal(50, Wheel.brakeTorque);
        // The collision reaches the truck and every script on its children.
        host.Do("hit Pared");
        host.Do("wait 0.1");
        Assert.Equal(1000, Wheel.brakeTorque);
    }

    [Fact]
    public void TheGearShiftsUpAndDownWithTheEngineRpmAndSetsThePitch() {
        Play(1);
        CamionManejo truck = Get<CamionManejo>("Camion");
        host.Do("speed 3 800");
        Assert.Equal(1, truck.CurrentGear);
        Assert.Equal(2, Get<AudioSource>("Camion").pitch);
        host.Do("speed 3 300");
        Assert.Equal(0, truck.CurrentGear);
        Assert.Equal(1 + 300 * 2.71f / 3000, Get<AudioSource>("Camion").pitch, 3);
    }

    [Theory, InlineData(null), InlineData("Android")]
    public void TheLeverTogglesReverseWhichDrivesBackwardsUnderItsOwnCap(string platform) {
        Play(1, platform);
        host.Do("click Palanca");
        Assert.True(Get<PalancaCambios>("Palanca").palancaReversa);
        Assert.Equal("Reverse", TextureOf("Palanca"));
        host.Do("press Acelerador");
        host.Do("wait 0.1");
        Assert.Equal(-230 / 4.31f, Wheel.motorTorque, 3);
        host.Do("speed 4 0");
        Assert.Equal(0, Wheel.motorTorque);
        host.Do("release");
        host.Do("click Palanca");
        Assert.False(Get<PalancaCambios>("Palanca").palancaReversa);
        Assert.Equal("Forward", TextureOf("Palanca"));
    }

    [Theory, InlineData(null), InlineData("Android")]
    public void DraggingTheWheelSteersUpToItsLimitAndReleasedItCentres(string platform) {
        Play(1, platform);
        RotableGui volante = Get<RotableGui>("Volante");
        // The pointer lands at (230, 150), right of the wheel's centre (150, 150), at 0 degrees.
        // "move -80 80" takes it to (150, 230), straight above, a 90 degree turn.
        host.Do("press Volante 80 0");
        host.Do("move -80 80");
        Assert.Equal(90, volante.angle, 3);
        host.Do("wait 0.02");
        Assert.Equal(-18, Get<WheelCollider>("FrontLeftWheel").steerAngle, 3);
        // (70, 140) lies at about -173 degrees. DeltaAngle from 90 gives about 97, so the sum of
        // 187 is clamped to 150.
        host.Do("move -80 -90");
        Assert.Equal(150, volante.angle);
        // On Android the Ended touch no longer counts as pressed, just as the mouse button stops
        // counting as held on desktop.
        host.Do("release");
        Assert.Equal(0, volante.angle);
    }

    [Theory, InlineData(null), InlineData("Android")]
    public void TheCameraButtonsTurnThePivotAndTheCameraFollowsIt(string platform) {
        Play(1, platform);
        Transform pivot = Host.Find("CameraPivot").transform, camera = Host.Find("Camera").transform;
        float start = pivot.eulerAngles.y;
        host.Do("press CamaraIzquierda");
        Assert.Equal(0.35f, Get<GUITexture>("CamaraIzquierda").color.a);
        float yaw = pivot.eulerAngles.y;
        host.Do("wait 1");
        Assert.Equal(yaw + 90, pivot.eulerAngles.y, 2);
        host.Do("release");
        host.Do("wait 0.02");
        Assert.Equal(0.2f, Get<GUITexture>("CamaraIzquierda").color.a);
        host.Do("press CamaraDerecha");
        host.Do("wait 0.5");
        host.Do("release");
        host.Do("wait 5");
        Assert.Equal(start + 45, pivot.eulerAngles.y, 2);
        Assert.Equal(pivot.eulerAngles.y, camera.eulerAngles.y, 2);
        Vector3 d = camera.position - pivot.position;
        // With damping 3, each frame closes 6% of the gap to the wanted point. After 250 frames
        // about 0.94^250 remains, so the camera sits at SmoothFollow's near distance of 10.
        Assert.Equal(10, new Vector3(d.x, 0, d.z).magnitude, 2);
    }
}

using UnityEngine;
using Xunit;

public class TruckTests : SceneTest
{
    [Fact]
    public void RadioCyclesTheStationsAndPlaysTheirPlaylists()
    {
        RadioController radio = GameScene.Radio();
        AudioSource audio = radio._audioSource;
        Run(GameScene.FrameTime);
        Assert.Equal("OFF RADIO", radio.textRadio.text);

        string[] stations = { "Classic", "Country", "Pop", "Rap", "Rock" };
        string[] labels = { "99,2 RADIO", "100,7 RADIO", "106,5 RADIO", "140,3 RADIO", "157,2 RADIO" };
        for (int i = 0; i < stations.Length; i++)
        {
            radio.ChangeRadio();
            Assert.Equal(labels[i], radio.textRadio.text);
            Assert.True(audio.isPlaying);
            Assert.Matches("^Radio/Playlists/" + stations[i] + "/[0-3]$", audio.lastClip.name);
        }

        radio.ChangeRadio();
        Assert.Equal("OFF RADIO", radio.textRadio.text);
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void NitroKeysPushTheTruck()
    {
        Rigidbody moving = GameScene.Truck(Vector3.zero, 10);
        Rigidbody resting = GameScene.Truck(new Vector3(50, 0, 0), 0);
        Input.held.Add(KeyCode.N);
        Run(0.1f);
        Assert.True(moving.velocity.z > 10);
        Assert.Equal(0, moving.velocity.x, 3);
        Assert.Equal(Vector3.zero, resting.velocity);

        // A force added in Update moves the truck in the next physics step.
        Input.held.Clear();
        Run(GameScene.FrameTime);
        float before = moving.velocity.z;
        Input.held.Add(KeyCode.M);
        Run(GameScene.FrameTime);
        Assert.Equal(before / 10, moving.velocity.z, 3);

        Input.held.Clear();
        Input.held.Add(KeyCode.H);
        Input.held.Add(KeyCode.B);
        Run(0.1f);
        Assert.True(resting.velocity.y > 0);
        Assert.True(resting.angularVelocity.y > 0);
        Assert.NotEqual(0, resting.transform.eulerAngles.y);
    }

    [Fact]
    public void SteeringWheelFollowsTheJoystick()
    {
        Transform wheel = GameScene.Truck(Vector3.zero, 0).transform.Find("Steering Wheel");
        Run(0.1f);
        Assert.Equal(0, wheel.localEulerAngles.z);

        GameScene.Joystick().newPos.x = 50;
        GameScene.Truck(Vector3.zero, 0);
        Transform second = GameObject.FindObjectsOfType<SteeringWheelRotate>()[1].transform;
        Run(0.1f);
        Assert.Equal(322.5f, second.localEulerAngles.z, 2);
    }
}

/*
 * Runs scene tests under xUnit with the assembly's parallel runs switched off, because the scene
 * lives in static state that every test shares: Engine.objects, SceneManager's pending scene and
 * Checkpoint's statics. SceneTest's constructor clears Checkpoint's static fields, sets the
 * playing flag, registers the scenes and loads Level1. Each test then drives the scene with text
 * commands through Program.Run and reads objects back by name to check positions, material
 * colours, cameras and audio.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads Level1 of the example's scenes; the tests drive it through the example's typed commands.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        // Checkpoint keeps its respawn state in statics; each test starts as a fresh run would.
        foreach (FieldInfo f in typeof(Checkpoint).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        // Reset for every test, so the quit test's check that this flag turns false means
        // something.
        Application.isPlaying = true;
        // Scenes must be registered before Load, because LoadScene only logs an error for a name
        // missing from buildScenes and builds nothing.
        Scenes.Register();
        Load("Level1");
    }

    /// <summary>
    /// LoadScene only records the scene as pending, and the load takes place between frames, so one
    /// frame is run to clear the old objects and build the new ones.
    /// </summary>
    internal static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Commands run in order, and each one must be accepted; the command text is the assertion
    /// message, so a failure names the command that was rejected.
    /// </summary>
    internal static void Play(params string[] commands)
    {
        foreach (string c in commands)
            Assert.True(Program.Run(c), c);
    }

    /// <summary>
    /// First throws if no object has this name, so a missing object fails at lookup; if several
    /// share a name, the earliest in Engine.objects is used.
    /// </summary>
    internal static GameObject Get(string name) => Engine.objects.First(o => o.name == name);
    internal static T Get<T>(string name) => Get(name).GetComponent<T>();
    internal static Vector3 Pos(string name) => Get(name).transform.position;
    /// <summary>
    /// The tests read highlight state from this colour: yellow while looked at, green once used,
    /// white when idle.
    /// </summary>
    internal static Color Colour(string name) => Get<Renderer>(name).material.color;
    /// <summary>
    /// Looked up on each access, because a reload replaces every scene object.
    /// </summary>
    internal static GravityManager Gravity => UnityEngine.Object.FindObjectOfType<GravityManager>();
}

/// <summary>
/// One test a job of shared/jobs.md.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void MenuPlayLoadsLevel1AndQuitEndsTheRun()
    {
        // MainMenu needs exactly one EventSystem and these three labels in this order.
        Load("MainMenu");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<EventSystem>());
        Assert.Equal(new[] { "GRAVITATIONAL SHIP", "ИГРАТЬ", "ВЫХОД" },
            UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => t.text));
        // Button.Click fires onClick only if the scene has a StandaloneInputModule and a
        // GraphicRaycaster sits above the button.
        Play("click ИГРАТЬ");
        Assert.NotNull(Get("Player"));

        Load("MainMenu");
        Play("click ВЫХОД");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void PlayerWalksJumpsAndFallsToTheCeiling()
    {
        // The expected values give 0.1 units per count: 20 forward counts make z 2, and 10
        // sideways counts make x 1.
        Play("move 0 1 20");
        Assert.Equal(2f, Pos("Player").z, 2);
        Play("move 1 0 10");
        Assert.Equal(1f, Pos("Player").x, 2);

        // The peak is sampled after every single frame, so a rise of 1.3 to 1.5 above the resting
        // y of 1 is caught, and the player then lands back at 1.
        float peak = 0;
        Play("jump");
        for (int i = 0; i < 60; i++)
        {
            Play("wait 1");
            peak = Math.Max(peak, Pos("Player").y);
        }
        Assert.InRange(peak - 1, 1.3f, 1.5f);
        Assert.Equal(1f, Pos("Player").y, 2);

        // On the ceiling the player rests at y 5, and "move 1 1 10" takes x from 1 to 0 but z from
        // 2 to 3, so sideways input is mirrored while forward input is not.
        Gravity.FlipGravity();
        Play("wait 60", "move 1 1 10");
        Assert.Equal(5f, Pos("Player").y, 2);
        Assert.Equal(0f, Pos("Player").x, 2);
        Assert.Equal(3f, Pos("Player").z, 2);
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheCamera()
    {
        // The cursor starts locked. With 2 degrees per count, 10 counts give a yaw of 20, and a
        // negative vertical input gives a pitch of +20 (looking down).
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play("look 1 -1 10");
        Assert.Equal(20f, Get("Player").transform.localEulerAngles.y, 1);
        Assert.Equal(20f, Get("PlayerCamera").transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void FlipRollsTheCameraAndMovesItBelowTheBody()
    {
        // 150 frames let the flip finish: the camera rolls to 180 and drops from 0.8 to -0.8 below
        // the body, and the player lies on the ceiling at 5.
        Gravity.FlipGravity();
        Play("wait 150");
        Assert.True(Gravity.GetFlipped());
        Assert.Equal(180f, Get("PlayerCamera").transform.localEulerAngles.z, 1);
        Assert.Equal(-0.8f, Get("PlayerCamera").transform.localPosition.y, 2);
        Assert.Equal(5f, Pos("Player").y, 2);

        Gravity.FlipGravity();
        Play("wait 150");
        // DeltaAngle is used because a roll of 0 can read back as 360.
        Assert.Equal(0f, Mathf.DeltaAngle(0, Get("PlayerCamera").transform.localEulerAngles.z), 1);
        Assert.Equal(0.8f, Get("PlayerCamera").transform.localPosition.y, 2);
        Assert.Equal(1f, Pos("Player").y, 2);
    }

    [Fact]
    public void WalkingIntoThePortalFlipsGravity()
    {
        // Forward 60 then left 22 ends near z 6, x -2.2, which is inside the portal.
        Play("move 0 1 60", "move -1 0 22");
        Assert.True(Gravity.GetFlipped());
    }

    [Fact]
    public void LeverPulledFromTheCeilingFlipsBackAndOpensTheDoor()
    {
        // After the portal flip, 100 frames let the player land on the ceiling, and 60 forward
        // counts reach the lever, which then shows the yellow highlight.
        Play("move 0 1 60", "move -1 0 22", "wait 100", "move 0 1 60");
        Assert.Equal(Color.yellow, Colour("Lever"));
        Play("key E", "wait 150");
        Assert.Equal(Color.green, Colour("Lever"));
        Assert.False(Gravity.GetFlipped());
        Assert.True(Get<GravityDoor>("Door").IsOpen());
        Assert.Equal(6f, Pos("Door").y, 1);
    }

    [Fact]
    public void CubesFallTheirOwnWay()
    {
        // Each cube is lifted to y 3. CubeDown falls to the floor (0.5), CubeUp to the ceiling
        // (5.5), and CubeNormal follows the global gravity, so only CubeNormal moves after the
        // flip.
        foreach (string cube in new[] { "CubeDown", "CubeUp", "CubeNormal" })
            Get(cube).transform.position = new Vector3(Pos(cube).x, 3, Pos(cube).z);
        Play("wait 60");
        Assert.Equal(0.5f, Pos("CubeDown").y, 2);
        Assert.Equal(5.5f, Pos("CubeUp").y, 2);
        Assert.Equal(0.5f, Pos("CubeNormal").y, 2);

        Gravity.FlipGravity();
        Play("wait 60");
        Assert.Equal(0.5f, Pos("CubeDown").y, 2);
        Assert.Equal(5.5f, Pos("CubeNormal").y, 2);
    }

    [Fact]
    public void CubeIsHighlightedCarriedAndDropped()
    {
        // This walk-and-look ends with CubeDown under the view. The held cube sits 1.5 units along
        // the camera's forward, with its collider and GravityCube off; the second E restores them
        // and the cube lands at 0.5.
        Play("move 1 0 30", "move 0 1 10", "look 0 -1 20");
        Assert.Equal(Color.yellow, Colour("CubeDown"));
        Play("key E", "wait 30");
        Transform camera = Get("PlayerCamera").transform;
        Assert.Equal(0f, Vector3.Distance(camera.position + camera.forward * 1.5f, Pos("CubeDown")), 1);
        Assert.False(Get<Collider>("CubeDown").enabled);
        Assert.False(Get<GravityCube>("CubeDown").enabled);

        Play("key E", "wait 60");
        Assert.True(Get<GravityCube>("CubeDown").enabled);
        Assert.Equal(0.5f, Pos("CubeDown").y, 2);
    }

    [Fact]
    public void CheckpointRecordsPositionGravityAndClosesItsDoor()
    {
        // Checkpoint1 is the respawn point at start only because the constructor clears
        // Checkpoint's statics.
        Assert.Equal(Pos("Checkpoint1"), Checkpoint.GetRespawnPosition());
        Get<GravityDoor>("Door").SetOpen(true);
        Gravity.FlipGravity();
        Get("Player").transform.position = Pos("Checkpoint2");
        Play("wait 1");
        Assert.Equal(Pos("Checkpoint2"), Checkpoint.GetRespawnPosition());
        Assert.True(Checkpoint.GetRespawnFlipped());
        Assert.False(Get<GravityDoor>("Door").IsOpen());
    }

    [Fact]
    public void SpikeSendsThePlayerBackAndResetsTheWorld()
    {
        // Same route as the lever test, leaving the lever green and the door open. One frame on
        // the spike restores the checkpoint state: player, gravity, CubePlain back at z 9, lever
        // and door.
        Play("move 0 1 60", "move -1 0 22", "wait 100", "move 0 1 60", "key E", "wait 60");
        Gravity.FlipGravity();
        Get("CubePlain").transform.position = new Vector3(-3, 0.5f, 14);
        Get("Player").transform.position = Pos("Spike");
        Play("wait 1");
        Assert.Equal(0f, Vector3.Distance(Pos("Checkpoint1"), Pos("Player")), 1);
        Assert.False(Gravity.GetFlipped());
        Assert.Equal(9f, Pos("CubePlain").z, 2);
        Assert.Equal(Color.white, Colour("Lever"));
        Assert.False(Get<GravityDoor>("Door").IsOpen());
    }

    [Fact]
    public void ReactorButtonPlaysTheEnding()
    {
        // Standing here faces the reactor button, so one frame gives the yellow highlight.
        Get("Player").transform.position = new Vector3(0, 1, 24);
        Play("wait 1");
        Assert.Equal(Color.yellow, Colour("ReactorButton"));
        Play("key E");
        ReactorFinale finale = Get<ReactorFinale>("ReactorFinale");
        Assert.Equal(Color.green, Colour("ReactorButton"));
        Assert.Equal(Color.green, Colour("ReactorLeft"));
        Assert.Equal(finale.reactorSound, finale.audioSource.clip);
        Assert.True(finale.audioSource.isPlaying);

        // Taken with the rule test, where camera1 still shows after 20 frames, the cut to camera2
        // comes between 20 and 25 frames after the press.
        Play("wait 25");
        Assert.True(finale.camera2.enabled);
        Assert.False(finale.camera1.enabled);

        Play("wait 950");
        Assert.True(finale.camera3.enabled);
        Assert.False(finale.camera2.enabled);
        // The explosion clip has to appear exactly explosionRepeatCount times among the clips
        // played, and the wake-up music has to be the last clip.
        Assert.Equal(finale.explosionRepeatCount, finale.audioSource.played.Count(c => c == finale.explosionSound));
        Assert.Equal(finale.wakeUpMusic, finale.audioSource.played.Last());
        Assert.Equal(1f, Get<TMP_Text>("Thanks").color.a);
        Assert.Equal(0f, finale.fadeImage.color.a);
    }
}

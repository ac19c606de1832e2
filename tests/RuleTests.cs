/*
 * Checks the edge rules behind the job tests, in the same freshly loaded Level1: portal cooldown
 * and one-time use, jumping only from the ground, look that is mirrored and clamped, levers and
 * pickups that act once, a finale that plays once, and a menu that keeps an existing EventSystem.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    /// <summary>
    /// One frame on the trigger, then one frame away from it, so the next Enter counts as a new
    /// entry and not as the player staying inside.
    /// </summary>
    private static void Enter(string trigger)
    {
        Get("Player").transform.position = Pos(trigger);
        Play("wait 1");
        Get("Player").transform.position = new Vector3(0, 3, 3);
        Play("wait 1");
    }

    [Fact]
    public void PortalKeepsItsCooldownAndOneTimeUseAndIgnoresOthers()
    {
        // A plain cube set near the portal for two frames must not flip gravity.
        Get("CubePlain").transform.position = new Vector3(-3, 0.5f, 6);
        Play("wait 2");
        Assert.False(Gravity.GetFlipped());

        // The second entry comes within the cooldown, so only the first flips; after 50 more
        // frames the cooldown has passed and an entry flips back.
        Enter("Portal");
        Enter("Portal");
        Assert.True(Gravity.GetFlipped());
        Play("wait 50");
        Enter("Portal");
        Assert.False(Gravity.GetFlipped());

        // The one-way portal flips once and ignores a later entry even after 60 frames;
        // ResetPortal re-arms it, so the next entry flips gravity back.
        Enter("PortalOneWay");
        Play("wait 60");
        Enter("PortalOneWay");
        Assert.True(Gravity.GetFlipped());
        Get<GravityPortal>("PortalOneWay").ResetPortal();
        Enter("PortalOneWay");
        Assert.False(Gravity.GetFlipped());
    }

    [Fact]
    public void JumpNeedsGroundAndAFlipDropsTheVerticalSpeed()
    {
        float peak = 0;
        // The second jump comes 20 frames into the first, while airborne, and is ignored, so the
        // peak stays in the single-jump range.
        Play("jump", "wait 20", "jump");
        for (int i = 0; i < 60; i++)
        {
            Play("wait 1");
            peak = System.Math.Max(peak, Pos("Player").y);
        }
        Assert.InRange(peak - 1, 1.3f, 1.5f);

        // One frame after a flip on the ground, the player has moved at most 0.01, so no leftover
        // vertical speed carries over.
        Gravity.FlipGravity();
        Play("wait 1");
        Assert.InRange(Pos("Player").y, 1f, 1.01f);
    }

    [Fact]
    public void SettingTheCurrentGravityStateDoesNothing()
    {
        // The player is already unflipped, so nothing rolls or moves.
        Gravity.SetFlipped(false);
        Play("wait 30");
        Assert.Equal(0f, Get("PlayerCamera").transform.localEulerAngles.z, 1);
        Assert.Equal(1f, Pos("Player").y, 2);
    }

    [Fact]
    public void LookIsMirroredUpsideDownAndPitchIsClamped()
    {
        // Upside down, 10 counts to the right turn the yaw by -20, the mirror of +20 when upright.
        Gravity.FlipGravity();
        Play("wait 150");
        Transform player = Get("Player").transform;
        float yaw = player.localEulerAngles.y;
        Play("look 1 0 10");
        Assert.Equal(-20f, Mathf.DeltaAngle(yaw, player.localEulerAngles.y), 0);

        Gravity.FlipGravity();
        // 100 counts ask for 200 degrees of upward pitch; the clamp stops it at -89, which reads
        // back as 271.
        Play("wait 150", "look 0 1 100");
        Assert.Equal(271f, Get("PlayerCamera").transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void LeverHighlightsOnlyWhenLookedAtAndActsOnceUntilReset()
    {
        // 45 counts turn the view 90 degrees off the lever, so it loses its highlight. Back on it,
        // the first E flips gravity back and the second does nothing.
        Play("move 0 1 60", "move -1 0 22", "wait 100", "move 0 1 60", "look 1 0 45");
        Assert.Equal(Color.white, Colour("Lever"));
        Play("look -1 0 45", "key E", "key E");
        Assert.False(Gravity.GetFlipped());

        // After ResetLever the lever is white and works again from the next flip.
        Get<Lever>("Lever").ResetLever();
        Assert.Equal(Color.white, Colour("Lever"));
        Gravity.FlipGravity();
        Play("wait 150", "key E");
        Assert.False(Gravity.GetFlipped());
        Assert.Equal(Color.green, Colour("Lever"));
    }

    [Fact]
    public void HeldCubeStaysWhileLooseOnesGoBackAndPlainCubesRegainGravity()
    {
        // The cube is carried 3 units back (30 counts), past the 2-unit limit. It may stay there
        // while held, but on release it returns to its start within one frame.
        Get<PlayerPickup>("Player").maxDistanceFromStart = 2;
        Vector3 start = Pos("CubeDown");
        Play("move 1 0 30", "move 0 1 10", "look 0 -1 20", "key E", "move 0 -1 30");
        Assert.True(Vector3.Distance(start, Pos("CubeDown")) > 2);
        Play("key E", "wait 1");
        Assert.Equal(0f, Vector3.Distance(start, Pos("CubeDown")), 2);

        // Next to CubePlain: holding it turns its gravity off, and dropping it turns gravity and
        // its collider back on.
        Get("Player").transform.position = new Vector3(-3, 1, 7.1f);
        Play("wait 1", "key E");
        Assert.False(Get<Rigidbody>("CubePlain").useGravity);
        Play("key E");
        Assert.True(Get<Rigidbody>("CubePlain").useGravity);
        Assert.True(Get<Collider>("CubePlain").enabled);
    }

    [Fact]
    public void FinalePlaysOnceAndCutsBetweenCamerasInOrder()
    {
        Get("Player").transform.position = new Vector3(0, 1, 24);
        // Turned 90 degrees off the button, so it stays white.
        Play("wait 1", "look 1 0 45");
        Assert.Equal(Color.white, Colour("ReactorButton"));

        ReactorFinale finale = Get<ReactorFinale>("ReactorFinale");
        // The second call must not restart the finale: one reactor sound, camera1 still showing at
        // 20 frames, and camera2 by 520 frames but not camera3.
        finale.PlayFinale();
        finale.PlayFinale();
        Play("wait 20");
        Assert.True(finale.camera1.enabled);
        Assert.False(finale.camera2.enabled);
        Play("wait 500");
        Assert.True(finale.camera2.enabled);
        Assert.False(finale.camera3.enabled);
        Assert.Single(finale.audioSource.played, finale.reactorSound);
    }

    [Fact]
    public void MenuKeepsTheScenesEventSystemAndLoadsNoSceneOutsideTheBuild()
    {
        // A menu scene that already has an EventSystem, with its game scene set to a name outside
        // buildScenes.
        SceneManager.buildScenes["MenuWithEventSystem"] = () =>
        {
            GameObject events = new GameObject("Existing");
            events.AddComponent<EventSystem>();
            events.AddComponent<StandaloneInputModule>();
            new GameObject("Menu").AddComponent<MainMenuAuto>().gameSceneName = "Missing";
        };
        Load("MenuWithEventSystem");
        // The menu adds no EventSystem of its own when one exists.
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
        // "Missing" is not in buildScenes, so LoadScene only logs an error and the menu scene
        // stays loaded.
        Play("click ИГРАТЬ");
        Assert.NotNull(Get("Menu"));
    }
}

/*
 * Builds the game's scenes in code and registers them with SceneManager by name: MainMenu as one
 * object carrying the menu script, and Level1 as a method that creates the whole level. Level1
 * lays out the corridor from boxes, then adds the player and its camera, the gravity manager,
 * door, checkpoints, cubes, portals, lever, spike and reactor finale. Each script reference is set
 * right after its AddComponent within this one method, so no frame runs between creating a script
 * and linking it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// The build's scenes, made in code from plain boxes with every reference set as the Inspector
/// would: the main menu, and Level1, a corridor along +z with floor and ceiling 6 apart.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Both entries are delegates, so no object exists until the scene manager invokes one.
        SceneManager.buildScenes["MainMenu"] = () => new GameObject("MainMenu").AddComponent<MainMenuAuto>();
        SceneManager.buildScenes["Level1"] = Level1;
    }

    /// <summary>
    /// Position is the centre and size is the full extent, so the Floor at y -0.5 with height 1
    /// spans y -1 to 0.
    /// </summary>
    private static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        go.AddComponent<Renderer>();
        return go;
    }

    /// <summary>
    /// A null type gives a plain Rigidbody in place of a GravityCube; either way the cube gets
    /// PickupCube.
    /// </summary>
    private static void Cube(string name, Vector3 position, CubeGravityType? type)
    {
        GameObject go = Box(name, position, new Vector3(1, 1, 1));
        if (type.HasValue)
            go.AddComponent<GravityCube>().gravityType = type.Value;
        else
            go.AddComponent<Rigidbody>();
        go.AddComponent<PickupCube>();
    }

    /// <summary>
    /// Every camera is tagged MainCamera. localPosition is relative to the parent, so the player
    /// camera sits 0.8 above the player's centre, while a null parent leaves it in world space.
    /// </summary>
    private static Camera NewCamera(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.tag = "MainCamera";
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go.AddComponent<Camera>();
    }

    private static void Level1()
    {
        // The inner space runs from x -5 to 5, from y 0 to 6 between the floor top and the ceiling
        // underside, and from z -3 behind the start to 32 at the end wall.
        Box("Floor", new Vector3(0, -0.5f, 14), new Vector3(10, 1, 40));
        Box("Ceiling", new Vector3(0, 6.5f, 14), new Vector3(10, 1, 40));
        Box("WallLeft", new Vector3(-5.5f, 3, 14), new Vector3(1, 6, 40));
        Box("WallRight", new Vector3(5.5f, 3, 14), new Vector3(1, 6, 40));
        Box("WallBack", new Vector3(0, 3, -3.5f), new Vector3(10, 6, 1));
        Box("WallEnd", new Vector3(0, 3, 32.5f), new Vector3(10, 6, 1));

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        // At y 1, the controller's default height of 2 puts its bottom exactly on the floor top at
        // y 0.
        player.transform.position = new Vector3(0, 1, 0);
        CharacterController controller = player.AddComponent<CharacterController>();
        PlayerMove move = player.AddComponent<PlayerMove>();
        move.controller = controller;
        Camera camera1 = NewCamera("PlayerCamera", new Vector3(0, 0.8f, 0), player.transform);
        player.AddComponent<PlayerLook>().cameraTransform = camera1.transform;
        player.AddComponent<PlayerPickup>().cameraTransform = camera1.transform;
        player.AddComponent<PlayerRespawn>();

        GravityManager gravity = new GameObject("GravityManager").AddComponent<GravityManager>();
        gravity.playerMove = move;
        gravity.cameraFlip = camera1.gameObject.AddComponent<CameraFlip>();
        gravity.cameraHeight = camera1.gameObject.AddComponent<CameraHeight>();

        // A solid wall across the whole corridor at z 16; Checkpoint1 behind the start restores
        // it, and Checkpoint2 just past it at z 18 closes it.
        GravityDoor door = Box("Door", new Vector3(0, 3, 16), new Vector3(10, 6, 1)).AddComponent<GravityDoor>();
        Box("Checkpoint1", new Vector3(0, 3, -1.5f), new Vector3(10, 6, 1), true).AddComponent<Checkpoint>().doorToRestore = door;
        Box("Checkpoint2", new Vector3(0, 3, 18), new Vector3(10, 6, 1), true).AddComponent<Checkpoint>().doorToClose = door;

        Cube("CubeDown", new Vector3(3, 0.5f, 3), CubeGravityType.AlwaysDown);
        Cube("CubeUp", new Vector3(-3, 5.5f, 3), CubeGravityType.AlwaysUp);
        Cube("CubeNormal", new Vector3(3, 0.5f, 9), CubeGravityType.Normal);
        Cube("CubePlain", new Vector3(-3, 0.5f, 9), null);

        Box("Portal", new Vector3(-3, 3, 6), new Vector3(1, 6, 1), true).AddComponent<GravityPortal>().gravityManager = gravity;
        // Two full-height portal triggers sit at z 6, one on each side; only the one at x 3 has
        // oneTimeUse set.
        GravityPortal oneWay = Box("PortalOneWay", new Vector3(3, 3, 6), new Vector3(1, 6, 1), true).AddComponent<GravityPortal>();
        oneWay.gravityManager = gravity;
        oneWay.oneTimeUse = true;

        // A bar across the ceiling lane: pulled from the ceiling, it drops the player to the open door.
        Lever lever = Box("Lever", new Vector3(0, 4.2f, 12), new Vector3(10, 0.5f, 0.5f)).AddComponent<Lever>();
        lever.gravityManager = gravity;
        lever.linkedDoor = door;

        Box("Spike", new Vector3(-3, 0.25f, 21), new Vector3(1, 0.5f, 1), true).AddComponent<Spike>();

        GameObject canvas = new GameObject("FinaleCanvas");
        canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        GameObject fade = new GameObject("Fade");
        fade.transform.SetParent(canvas.transform, false);
        GameObject thanks = new GameObject("Thanks");
        thanks.transform.SetParent(canvas.transform, false);

        ReactorFinale finale = new GameObject("ReactorFinale").AddComponent<ReactorFinale>();
        finale.reactorMeshes = new[]
        {
            Box("ReactorLeft", new Vector3(-3, 3, 30), new Vector3(2, 6, 2)).GetComponent<Renderer>(),
            Box("ReactorRight", new Vector3(3, 3, 30), new Vector3(2, 6, 2)).GetComponent<Renderer>()
        };
        finale.camera1 = camera1;
        // These are created after the player camera, so the stub's Camera.main, which takes the
        // first enabled MainCamera in object order, finds the player camera while it is enabled.
        finale.camera2 = NewCamera("Camera2", new Vector3(0, 3, 22));
        finale.camera3 = NewCamera("Camera3", new Vector3(0, 1.8f, 0));
        finale.fadeImage = fade.AddComponent<Image>();
        finale.fadeImage.color = new Color(0, 0, 0, 1);
        finale.thanksText = thanks.AddComponent<TMP_Text>();
        finale.thanksText.text = "Thanks for playing";
        finale.audioSource = finale.gameObject.AddComponent<AudioSource>();
        // Blank placeholders for the missing sound art.
        finale.reactorSound = new AudioClip { name = "reactor" };
        finale.explosionSound = new AudioClip { name = "explosion" };
        finale.wakeUpMusic = new AudioClip { name = "wakeUp" };

        Box("ReactorButton", new Vector3(0, 1.8f, 26), new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<ReactorButton>().finale = finale;
    }
}

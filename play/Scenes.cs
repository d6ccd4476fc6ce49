// Does Unity's part for the game: the project settings, and on each scene load the objects that the
// scene would hold. Scene files and art are not written: sprites are blank, clips are silent, and
// the private serialized fields that a scene file would set are set by reflection.
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start hooks Build to sceneLoaded, so each scene loaded afterwards is filled by Build's switch on
/// its name. Set also fills private fields for callers outside this class.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Clears the world, sets the project settings and loads the first scene.
    /// </summary>
    public static void Start()
    {
        // Reset comes first: it marks every existing object destroyed and empties the engine's
        // lists, so nothing from an earlier run gets messages or is found.
        Engine.Reset();
        // The order gives the build indices, so LoadScene(0) below loads MainMenu.
        SceneManager.scenesInBuildSettings = new[] { "MainMenu", "GameScene1", "GameScene2", "GameScene3", "EndScene" };
        // Named so that NameToLayer("floor") in BuildLevel returns 8; left unnamed, Array.IndexOf
        // would give -1 for the ground's layer.
        LayerMask.names[8] = "floor";
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene(0);
        // A zero-length frame runs the frame loop once, through SceneManager.CarryOutLoad at its
        // end, without moving Time.time on.
        Engine.Frame(0f);
    }

    static void Build(string scene)
    {
        switch (scene)
        {
            case "MainMenu":
                MainCamera();
                Make("StartButton").AddComponent<Button>();
                Make("QuitButton").AddComponent<Button>();
                Make("MainMenu").AddComponent<MainMenu>();
                // Inactive until its clips are set, so that Awake finds them as in a loaded scene.
                GameObject audio = Make("AudioManager");
                audio.SetActive(false);
                // On the inactive object the AudioManager is registered but not awoken, so the Set
                // calls land before SetActive(true) sends Awake.
                AudioManager audioManager = audio.AddComponent<AudioManager>();
                Set(audioManager, "jumpSound", new AudioClip("jump"));
                Set(audioManager, "landSound", new AudioClip("land"));
                Set(audioManager, "switchMaskSound", new AudioClip("switch-mask"));
                audio.SetActive(true);
                GameObject music = Make("BGMManager");
                // The clip is set before BGMManager is added, because on this active object
                // BGMManager's Awake runs inside AddComponent.
                music.AddComponent<AudioSource>().clip = new AudioClip("music");
                music.AddComponent<BGMManager>();
                break;
            case "EndScene":
                Make("QuitButton").AddComponent<Button>();
                Make("EndScene").AddComponent<EndScene>();
                break;
            default:
                // The last character minus '0' is the level number, so "GameScene3" gives 3; a
                // name not ending in 1, 2 or 3 gets only the shared level objects.
                BuildLevel(scene[scene.Length - 1] - '0');
                break;
        }
    }

    static void BuildLevel(int level)
    {
        MainCamera();
        // The 40 by 2 box at y -4 has its top at y -3, which is where the bottom of the player's
        // default 1 by 1 box at y -2.5 lies.
        GameObject ground = Make("Ground", new Vector3(0, -4, 0));
        ground.layer = LayerMask.NameToLayer("floor");
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 2);

        GameObject player = Make("Player", new Vector3(0, -2.5f, 0));
        player.tag = "Player";
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<PlatformerPlayer>();
        PlayerStateSystem states = player.AddComponent<PlayerStateSystem>();
        Set(states, "redSprite", new Sprite("PlayerRed", 1, 1));
        Set(states, "blueSprite", new Sprite("PlayerBlue", 1, 1));
        Set(states, "yellowSprite", new Sprite("PlayerYellow", 1, 1));
        Set(states, "canSwitchToBlue", level != 1);
        // As a child, the effect is destroyed and deactivated along with the player.
        Set(states, "switchEffect", Make("SwitchEffect", parent: player).AddComponent<ParticleSystem>());

        Make("GameManager").AddComponent<GameManager>();
        GameObject panel = Make("GameOverUI");
        panel.AddComponent<GameOverUI>();
        Make("GameOverText", parent: panel).AddComponent<TextMeshProUGUI>();
        Make("RestartButton", parent: panel).AddComponent<Button>();
        MaskUI maskUI = Make("MaskUI").AddComponent<MaskUI>();
        foreach (string colour in new[] { "red", "blue", "yellow" })
        {
            GameObject mask = Make(colour + "MaskUI", parent: maskUI.gameObject);
            mask.AddComponent<Image>();
            // The colour names both the object and MaskUI's field, so "blue" gives blueMaskUI; a
            // colour without such a field makes Set throw.
            Set(maskUI, colour + "MaskUI", mask);
        }
        Make("SceneLoader").AddComponent<SceneLoader>();

        AdvancedInfiniteScroll scroll = Make("AdvancedInfiniteScroll").AddComponent<AdvancedInfiniteScroll>();
        scroll.backgroundLayers.Add(new AdvancedInfiniteScroll.BackgroundLayer { segments = new[] { Segment("Background_0"), Segment("Background_1") } });
        InfiniteTilemapScroller tiles = Make("InfiniteTilemapScroller").AddComponent<InfiniteTilemapScroller>();
        // Select's index names them Tilemap_0 to Tilemap_2, at x -5.75, 0 and 5.75, on the
        // ground's height of y -4.
        tiles.tilemaps = new[] { -5.75f, 0f, 5.75f }.Select((x, i) => Make("Tilemap_" + i, new Vector3(x, -4, 0)).transform).ToArray();

        switch (level)
        {
            case 1:
                BeatLight_Level1 lights1 = Make("BeatLight_Level1").AddComponent<BeatLight_Level1>();
                lights1.redBeam = Beam("RedBeam");
                lights1.yellowBeam = Beam("YellowBeam");
                break;
            case 2:
                BeatLight_Level2 lights2 = Make("BeatLight_Level2").AddComponent<BeatLight_Level2>();
                lights2.rootRenderer = Root("LightRoot");
                lights2.redBeam = Beam("RedBeam");
                lights2.blueBeam = Beam("BlueBeam");
                lights2.yellowBeam = Beam("YellowBeam");
                // Above the player's head, within a jump from the ground.
                GameObject zone = Make("DeathZone", new Vector3(0, -0.5f, 0));
                // The 2 by 1 sprite at y -0.5 spans y -1 to 0, above the grounded player's top at
                // y -2.
                zone.AddComponent<SpriteRenderer>().sprite = new Sprite("DeathZone", 2, 1);
                Set(zone.AddComponent<DeathZone>(), "requiredState", PlayerStateSystem.PlayerState.Blue);
                break;
            case 3:
                BeatLight3 lights3 = Make("BeatLight3").AddComponent<BeatLight3>();
                lights3.rootLeft = Root("LightRootLeft");
                lights3.rootRight = Root("LightRootRight");
                lights3.beamRed = Beam("RedBeam");
                lights3.beamBlue = Beam("BlueBeam");
                lights3.beamGreen = Beam("GreenBeam");
                lights3.leftPattern = new[] { true, false, true, false };
                lights3.rightPattern = new[] { false, true, true, false };
                break;
        }
    }

    /// <summary>
    /// The position is set before parenting, and a parent only groups its children, so it stays the
    /// child's world position; when left out, it is the origin.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = position;
        if (parent != null) gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    /// <summary>
    /// Instance and NonPublic find non-public fields of the object's own type, not private ones
    /// declared in a base class; a name not found gives null, and SetValue then throws
    /// NullReferenceException.
    /// </summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void MainCamera()
    {
        // With orthographicSize 5 and aspect 16:9, the view spans y -5 to 5 and x about -8.89 to
        // 8.89, going by ViewportToWorldPoint.
        GameObject gameObject = Make("Main Camera", new Vector3(0, 0, -10));
        gameObject.tag = "MainCamera";
        Camera camera = gameObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        camera.aspect = 16f / 9f;
    }

    /// <summary>A beam of light over the player, tall enough to cover a jump.</summary>
    static GameObject Beam(string name)
    {
        GameObject beam = Make(name);
        BoxCollider2D collider = beam.AddComponent<BoxCollider2D>();
        // Centred at the origin, the box spans y -6 to 6. As a trigger it never holds up a falling
        // body, and it sends trigger messages when it overlaps a collider and either of the two
        // has a Rigidbody2D.
        collider.size = new Vector2(2, 12);
        collider.isTrigger = true;
        return beam;
    }

    static SpriteRenderer Root(string name)
    {
        // At y 4.5, half a unit below the top edge of the camera's view.
        SpriteRenderer root = Make(name, new Vector3(0, 4.5f, 0)).AddComponent<SpriteRenderer>();
        root.sprite = new Sprite(name, 1, 1);
        return root;
    }

    static Transform Segment(string name)
    {
        GameObject segment = Make(name);
        segment.AddComponent<SpriteRenderer>().sprite = new Sprite(name, 20, 10);
        return segment.transform;
    }
}

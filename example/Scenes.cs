/*
 * Builds each scene's objects when SceneManager reports the scene loaded: the menu for build index
 * 0, a lone scene changer for ComingSoon, and the same test level for every other scene. Add, Box
 * and Sound make the GameObjects, and the builders then set the scripts' public fields to point at
 * each other directly. The objects are made after the frame's scripts have run, so their Awake and
 * Start come on the next frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene when it loads, with the objects its scripts look up and their inspector
/// fields set: placeholder boxes with no art, and a silent clip.
/// </summary>
public static class Scenes
{
    public static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            Menu();
        }
        else if (scene.name == "ComingSoon")
        {
            Add<ButtonSceneChanger>("ComingSoon").delay = 1;
        }
        else
        {
            Level();
        }
    }

    /// <summary>
    /// 44100 * 60 samples at 44100 a second give a 60 s clip. One clip is shared by every source,
    /// and with it a source can play and its time advances.
    /// </summary>
    static readonly AudioClip silence = AudioClip.Create("Silence", 44100 * 60, 1, 44100, false);

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var o = new GameObject(name);
        // The parent setter keeps the world position, so a child made here stays at the world
        // origin wherever its parent is.
        o.transform.parent = parent;
        return o.AddComponent<T>();
    }

    static AudioSource Sound(GameObject o)
    {
        var source = o.AddComponent<AudioSource>();
        source.clip = silence;
        return source;
    }

    static GameObject Box(string name, float x, float y, float z, Vector3 size, string tag = "Untagged", bool trigger = false)
    {
        // Returns the GameObject rather than the collider, so callers can add more components to
        // the box.
        var box = Add<BoxCollider>(name);
        box.transform.position = new Vector3(x, y, z);
        box.size = size;
        box.isTrigger = trigger;
        box.gameObject.tag = tag;
        return box.gameObject;
    }

    /// <summary>The camera looks down +z; a tap at about (540, 540) hits Play and (540, 210) hits Quit.</summary>
    static void Menu()
    {
        Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
        var selector = Sound(new GameObject("LevelSelector")).gameObject.AddComponent<LevelSelector>();
        selector.gear = new GameObject("Gear");
        selector.gear.transform.position = new Vector3(0, 3, 10);
        selector.gear.transform.localEulerAngles = new Vector3(0, 180, 0);
        selector.levelText = Add<TextMesh>("Level");
        selector.levelDifficultyText = Add<TextMesh>("Difficulty");
        selector.levelRetries = Add<TextMesh>("LevelRetries");
        selector.levelScore = Add<TextMesh>("LevelScore");
        Box("Play", 0, -2.5f, 10, new Vector3(4, 1.5f, 1), "PlayButton").AddComponent<MeshRenderer>();
        Box("Quit", 0, -4.5f, 10, new Vector3(4, 1.5f, 1), "QuitButton");
    }

    /// <summary>
    /// Three lanes at x = -5, 0 and 5 on a track 5 units a second long (a 60 s clip of 60 bars):
    /// gold at z 20 on the right, a fan over the right lane at z 50 pushing left, a monster on the
    /// left at z 75, an obstacle in the middle at z 100 and the win gate at z 150.
    /// </summary>
    static void Level()
    {
        // The same Material goes to the gold pickup and to GameGeneral, so both hold one instance.
        var gold = new Material();
        // With centre z 500 and length 1000, the track runs from z 0 to 1000 and from x -7.5 to
        // 7.5, with its top at y -0.5.
        Box("Track", 0, -1, 500, new Vector3(15, 1, 1000), "Track");

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        var pc = player.AddComponent<PlayerController>();
        pc.jumpBeat = 1;
        pc.jumpImpulse = 0.5f;
        pc.gravity = 0.02f;
        Add<Animator>("Model", player.transform);
        pc.trail = Add<TrailRenderer>("Trail", player.transform);
        pc.moveAnimator = Add<Animator>("MoveAnimation", player.transform);
        pc.moveAnimObj = pc.moveAnimator.gameObject;
        var cameraPos = new GameObject("CameraPos").transform;
        cameraPos.parent = player.transform;
        // The player is still at the origin, so these local offsets are also world positions: the
        // camera spot at (0, 4, -8) and the death view at (-10, 1, 0).
        cameraPos.localPosition = new Vector3(0, 4, -8);
        pc.cameraDeathPos = new GameObject("CameraDeathPos").transform;
        pc.cameraDeathPos.parent = player.transform;
        pc.cameraDeathPos.localPosition = new Vector3(-10, 1, 0);

        var camera = Add<CameraController>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.cameraPos = cameraPos;
        camera.cameraDeathPos = pc.cameraDeathPos;

        pc.gui = Add<Canvas>("GUI");
        var gui = pc.gui.gameObject.AddComponent<GuiController>();
        gui.player = pc;
        gui.scoreText = Add<Text>("Score", pc.gui.transform);
        gui.retscoreText = Add<TextMesh>("RetryScore");
        gui.retdeathText = Add<TextMesh>("RetryDeaths");
        gui.retText = Add<TextMesh>("RetryText");
        // Naming RectTransform in the constructor gives the dot a RectTransform in place of a
        // plain Transform.
        pc.dot = new GameObject("Dot", typeof(RectTransform));
        pc.dot.transform.parent = pc.gui.transform;
        pc.buttonPanel = new GameObject("Buttons");
        pc.buttonPanel.transform.parent = pc.gui.transform;
        // One inactive button panel is shared by the player, the music controller and the pause
        // script.
        pc.buttonPanel.SetActive(false);

        var music = Sound(new GameObject("Music"));
        var mc = music.gameObject.AddComponent<MusicController>();
        mc.audioSource = music;
        mc.bar = 60;
        mc.sensitivity = 2;
        mc.buttonPanel = pc.buttonPanel;
        mc.gui = pc.gui;
        mc.pc = pc;
        mc.cam = camera.GetComponent<Camera>();
        mc.p = Add<Pause>("Pause");
        mc.p.mc = mc;
        mc.p.blurMat = new Material();
        mc.p.buttonPanel = pc.buttonPanel;
        mc.p.pauseButton = new GameObject("PauseButton");
        mc.p.pausePanel = new GameObject("PausePanel");
        mc.p.blurPanel = new GameObject("BlurPanel");

        // A 1-unit trigger tagged Gold, in the right lane at z 20.
        var pickup = Box("Gold", 5, 1, 20, new Vector3(1, 1, 1), "Gold", true);
        Sound(pickup);
        pickup.AddComponent<MeshRenderer>().material = gold;
        pickup.AddComponent<GoldController>().collectible = true;
        var fan = Add<FanController>("Fan");
        fan.transform.position = new Vector3(5, 1, 50);
        fan.pushToLeft = true;
        // This box is not a trigger, so a contact with it sends OnCollisionEnter, and only while
        // one side has a non-kinematic Rigidbody.
        var monster = Box("Monster", -5, 1, 75, new Vector3(1, 1, 1), "Kill");
        monster.AddComponent<Rigidbody>();
        Sound(monster);
        monster.AddComponent<MeshRenderer>();
        monster.AddComponent<MonsterController>().pomfPrefab = Add<MeshRenderer>("Pomf").gameObject;
        // The obstacle is untagged and solid, 3 units wide across the middle lane.
        Box("Obstacle", 0, 1, 100, new Vector3(3, 3, 1));
        // At 15 wide, the gate spans the whole track, so any lane reaches it.
        var gate = Box("WinGate", 0, 1, 150, new Vector3(15, 6, 1), "WinChecker", true).AddComponent<WinChecker>();
        gate.winGear = new GameObject("WinGear");
        gate.winGear.transform.parent = gate.transform;
        // A wide trigger 30 units below the track.
        Box("BottomDeathChecker", 0, -30, 500, new Vector3(100, 2, 1000), trigger: true).AddComponent<BottomDeathCheckerController>();

        Add<TerrainController>("Terrain").player = player.transform;
        pc.comboText = Add<TextMesh>("Combo");
        var combo = pc.comboText.gameObject.AddComponent<ComboTextController>();
        combo.pos = player.transform;
        // The combo text gets the win gate's gear as well as the player.
        combo.gear = gate.winGear.transform;
        Add<GameGeneral>("GameGeneral").collectibleGoldMaterial = gold;
        Add<WorldBender>("WorldBender");
        Add<FrustrumViewer>("FrustrumViewer");
    }
}

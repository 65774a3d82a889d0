using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The editor's part: builds MainMenu and GameScene in code with the project's scripts, prefabs and
/// plain values, as the scene files would.
/// </summary>
public static class Scenes
{
    public static bool debugPlayer;

    public static DifficultySetting Small => Setting(30, 25, ClothType.RedCloth, ClothType.BlueCloth);
    public static DifficultySetting Medium => Setting(45, 35, ClothType.RedCloth, ClothType.BlueCloth, ClothType.GreenCloth);
    public static DifficultySetting Large => Setting(60, 45, ClothType.RedCloth, ClothType.BlueCloth, ClothType.GreenCloth, ClothType.YellowCloth);

    public static void Register()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("GameScene", BuildGameScene);
    }

    static DifficultySetting Setting(float size, int links, params ClothType[] holes) => new DifficultySetting
    {
        worldWidth = size,
        worldHeight = size,
        patchRadiusFromEachOther = 4,
        patchFromHoleAllowance = 2.5f,
        numHoles = holes.ToList(),
        numberOfAllowedLinks = links,
        holeBleedFromWorldBound = 0.8f,
        holeDistanceFromEachOther = 12,
    };

    static void BuildMainMenu()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        CanvasGroup title = null, levels = null;
        title = Panel("Title", 1, ("Play", () => menu.TransitToModal(levels)), ("Quit", menu.Quit));
        levels = Panel("Levels", 0, ("Small", () => menu.SetNextLevelDifficulty(1)), ("Medium", () => menu.SetNextLevelDifficulty(2)),
            ("Large", () => menu.SetNextLevelDifficulty(3)), ("Back", () => menu.TransitToModal(title)));
        menu.canvasGroups = new List<CanvasGroup> { title, levels };
        menu.activeModal = title;
        menu.smallDifficulty = Small;
        menu.mediumDifficulty = Medium;
        menu.largeDifficulty = Large;
    }

    static void BuildGameScene()
    {
        var cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(0, 0, -10);
        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 10;
        var follow = cameraObject.AddComponent<CameraFollow>();
        var zoom = cameraObject.AddComponent<CameraZoomDragScaler>();

        var player = new GameObject("Player") { tag = "Player" };
        var body = player.AddComponent<Rigidbody2D>();
        body.drag = 1;
        player.AddComponent<CircleCollider2D>().radius = 0.5f;
        player.AddComponent<MouseController>();
        if (debugPlayer) player.AddComponent<Debug_PlayerController>();
        follow.target = player.transform;

        zoom.dragComp = new GameObject("Input").AddComponent<MouseInputBehaviour>();
        zoom.targetCam = camera;

        var background = new GameObject("Background");
        background.transform.position = new Vector3(0, 0, 10);
        background.AddComponent<MeshRenderer>();
        var scroller = background.AddComponent<BackgroundScroller>();
        scroller.target = body;
        scroller.targetCam = camera;

        new GameObject("ColourManager").AddComponent<ColourManager>();

        var patch = Engine.Prefab("Patch");
        Trigger<CircleCollider2D>(patch).radius = 1;
        patch.AddComponent<PatchBehaviour>();
        patch.AddComponent<SpriteRenderer>();
        var sewPoint = Engine.Prefab("SewPoint");
        Trigger<CircleCollider2D>(sewPoint).radius = 0.1f;
        sewPoint.AddComponent<WinSewPoints>();
        var hole = Engine.Prefab("Hole");
        hole.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        hole.AddComponent<SpriteRenderer>();
        var holeBehaviour = hole.AddComponent<HoleBehaviour>();
        holeBehaviour.sewPointPrefab = sewPoint;
        holeBehaviour.completedSprite = new Sprite { name = "Sewn" };
        holeBehaviour.m_AudioPlayer = hole.AddComponent<AudioSource>();
        holeBehaviour.m_CollectedSound = new AudioClip { name = "Collected" };
        holeBehaviour.m_FailCollectSound = new AudioClip { name = "FailCollect" };
        holeBehaviour.m_PS = hole.AddComponent<ParticleSystem>();
        var world = new GameObject("World").AddComponent<WorldGenerator>();
        world.patchPrefab = patch;
        world.holePrefab = hole;

        var thread = new GameObject("Thread").AddComponent<ThreadController>();
        thread.lineRenderer = thread.gameObject.AddComponent<LineRenderer>();

        var game = new GameObject("GameController").AddComponent<GameController>();
        game.worldGenerator = world;
        game.threadController = thread;
        game.player = player;
        game.setting = Small;
        game.m_AudioPlayer = game.gameObject.AddComponent<AudioSource>();
        game.m_MusicPlayer = game.gameObject.AddComponent<AudioSource>();
        game.m_MusicClip = new AudioClip { name = "Music" };
        game.m_LoseSound = new AudioClip { name = "Lose" };
        game.m_WinSound = new AudioClip { name = "Win" };

        var spawner = new GameObject("ClothSpawner").AddComponent<ClothSpawnManager>();
        var box = new GameObject("SpawnBox");
        box.transform.parent = spawner.transform;
        var spawnBox = Trigger<BoxCollider2D>(box);
        spawnBox.size = new Vector2(24, 16);
        spawner.m_SpawnBox = spawnBox;
        spawner.m_Player = player;
        var cloth = Engine.Prefab("Cloth");
        var grabbable = cloth.AddComponent<GrabbableCloth>();
        grabbable.m_Collider = Trigger<BoxCollider2D>(cloth);
        grabbable.m_Sprite = cloth.AddComponent<SpriteRenderer>();
        grabbable.m_GrabbedPS = Particles(cloth, "GrabbedParticles");
        grabbable.m_DeathPS = Particles(cloth, "DeathParticles");
        spawner.m_ClothPrefab = cloth;

        var ui = new GameObject("UI").AddComponent<UIController>();
        ui.threadLeftText = new GameObject("LinksText").AddComponent<TextMeshProUGUI>();
        ui.loseOutOfBoundString = "You flew out of the world!";
        ui.loseThreadString = "You ran out of thread!";
        ui.winScreen = Panel("Win", 0, ("Replay", ui.RestartLevel), ("Menu", ui.MainMenu));
        ui.loseScreen = Panel("Lose", 0, ("Replay", ui.RestartLevel), ("Menu", ui.MainMenu));
        ui.loseText = new GameObject("LoseText").AddComponent<TextMeshProUGUI>();
        ui.loseText.transform.parent = ui.loseScreen.transform;
        ui.blackScreen = Panel("Black", 1);
        ui.pauseScreen = Panel("Pause", 0, ("Resume", ui.Resume), ("Replay", ui.RestartLevel), ("Menu", ui.MainMenu));
    }

    static T Trigger<T>(GameObject owner) where T : Collider2D, new()
    {
        var collider = owner.AddComponent<T>();
        collider.isTrigger = true;
        return collider;
    }

    static ParticleSystem Particles(GameObject owner, string name)
    {
        var particles = Engine.Prefab(name);
        particles.SetActive(false);
        particles.transform.parent = owner.transform;
        return particles.AddComponent<ParticleSystem>();
    }

    static CanvasGroup Panel(string name, float alpha, params (string name, UnityAction onClick)[] buttons)
    {
        var group = new GameObject(name).AddComponent<CanvasGroup>();
        group.alpha = alpha;
        group.interactable = group.blocksRaycasts = alpha > 0;
        foreach (var (buttonName, onClick) in buttons)
        {
            var button = new GameObject(buttonName).AddComponent<Button>();
            button.transform.parent = group.transform;
            button.onClick.AddListener(onClick);
        }
        return group;
    }
}

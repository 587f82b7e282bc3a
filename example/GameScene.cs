// The host's part for the Game Scene. Unity would load it from a scene file; here it is built in
// code with the game's own scripts, their fields set as the inspector would set them before the
// objects wake. Missing art (models, sounds, textures) is a blank placeholder.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public static class GameScene
{
    public const int NumChunks = 2;
    public const float ChunkLength = 20, FirstChunkZ = -5;

    static GameObject goal, explosion;

    /// <summary>Registers the assets, and builds the Game Scene each time it is loaded.</summary>
    public static void Register()
    {
        for (int i = 1; i <= 3; i++)
            Host.Asset("Player Models/Ship" + i, "Ship" + i);
        explosion = Host.Asset("Explosion", "Explosion");
        goal = Host.Asset("Goal", "Goal");
        goal.transform.localScale = new Vector3(8, 4, 1);
        goal.AddComponent<BoxCollider>().isTrigger = true;
        goal.AddComponent<GoalTrigger>();

        GameObject[] pickups = { Pickup("Gem", PickupType.Gem), Pickup("Boost", PickupType.Boost), Pickup("Magnet", PickupType.Magnet) };
        GameObject[] choice = { pickups[0], pickups[0], pickups[0], pickups[1], pickups[2] };
        for (int i = 1; i <= NumChunks; i++)
            Chunk(Host.Asset("Chunks/Chunk_" + i, "Chunk_" + i), choice, i);

        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Game Scene")
                Build();
        };
    }

    static GameObject Pickup(string name, PickupType type)
    {
        GameObject p = Host.Asset("Pickups/" + name, name);
        p.transform.localScale = Vector3.one * 0.5f;
        p.AddComponent<BoxCollider>().isTrigger = true;
        p.AddComponent<Pickup>().PickupType = type;
        return p;
    }

    // A floor, two short walls at the sides near its start, a trigger at its end, and pickups.
    static void Chunk(GameObject root, GameObject[] pickups, int number)
    {
        Renderer(root);
        Transform t = root.transform;
        GameObject spawner = Make("Spawner", t, new Vector3(0, 0, ChunkLength));
        root.AddComponent<Chunk>().Set("spawner", spawner);

        Wall("Floor", t, new Vector3(0, 0, ChunkLength / 2), new Vector3(6, 1, ChunkLength));
        Wall("Wall Left", t, new Vector3(-3.5f, 1.5f, 4), new Vector3(1, 2, 4));
        Wall("Wall Right", t, new Vector3(3.5f, 1.5f, 4), new Vector3(1, 2, 4));

        GameObject trigger = Make("Chunk Trigger", t, new Vector3(0, 1.5f, ChunkLength - 2), new Vector3(6, 2, 1));
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<ChunkTrigger>();
        Make("Spawn Spot", trigger.transform, new Vector3(0, -0.5f, 0));

        for (float z = 6 + 2 * number; z < ChunkLength - 3; z += 4)
        {
            GameObject spot = Make("Pickup Spawner", t, new Vector3(0, 0.5f, z));
            Make("Placeholder", spot.transform, Vector3.zero);
            spot.AddComponent<PickupContainer>().Set("spawnChance", 80f);
            spot.AddComponent<PickupSpawner>().Set("prefabs", pickups);
        }
    }

    static void Wall(string name, Transform parent, Vector3 position, Vector3 scale)
    {
        GameObject wall = Make(name, parent, position, scale);
        wall.tag = "Chunk";
        wall.AddComponent<BoxCollider>();
        Renderer(wall);
        wall.AddComponent<AutoTransparent>();
    }

    static void Renderer(GameObject g) =>
        g.AddComponent<Renderer>().sharedMaterials = new[] { new Material((Shader)null) { name = g.name } };

    /// <summary>A child in place, or a root left inactive until its fields are set.</summary>
    static GameObject Make(string name, Transform parent, Vector3 position, Vector3? scale = null)
    {
        var g = new GameObject(name);
        if (parent == null)
            g.SetActive(false);
        else
            g.transform.parent = parent;
        g.transform.localPosition = position;
        g.transform.localScale = scale ?? Vector3.one;
        return g;
    }

    static TextMeshProUGUI Label(string name, Transform parent) => Make(name, parent, Vector3.zero).AddComponent<TextMeshProUGUI>();

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>The Game Scene's objects, as its scene file would hold them.</summary>
    public static void Build()
    {
        UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Chunks/Chunk_1") as GameObject,
                                       new Vector3(0, 0, FirstChunkZ), Quaternion.identity);
        var profile = new PostProcessingProfile();

        GameObject player = Make("Player", null, new Vector3(0, 1, 0));
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        player.AddComponent<BoxCollider>();
        GameObject model = Make("Model", player.transform, Vector3.zero);
        model.AddComponent<ModelSpawner>();
        Renderer(model);
        model.AddComponent<ModelCustomiser>();
        GameObject speedParticle = Make("Speed Particle", player.transform, Vector3.zero);
        speedParticle.SetActive(false);
        GameObject nose = Make("Nose", player.transform, new Vector3(0, 0.2f, 0.55f), Vector3.one * 0.3f);
        nose.layer = player.layer;
        nose.AddComponent<BoxCollider>().isTrigger = true;
        nose.AddComponent<NoseCollider>();

        GameObject cameraContainer = Make("Camera Container", null, Vector3.zero);
        cameraContainer.AddComponent<CameraFollow>().Player = player.transform;
        cameraContainer.GetComponent<CameraFollow>().Offset = new Vector3(0, 3, -6);
        GameObject mainCamera = Make("Main Camera", cameraContainer.transform, Vector3.zero);
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localRotation = Quaternion.Euler(20, 0, 0);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraFade>().FillColour = Color.black;
        mainCamera.AddComponent<ClearSight>().target = player.transform;

        player.AddComponent<PlayerController>()
            .Set("camHolder", cameraContainer.transform).Set("model", model.transform).Set("explosionPrefab", explosion)
            .Set("groundCheckPointLeft", Make("Ground Check Left", player.transform, new Vector3(-0.4f, -0.45f, 0)).transform)
            .Set("groundCheckPointRight", Make("Ground Check Right", player.transform, new Vector3(0.4f, -0.45f, 0)).transform)
            .Set("speedParticle", speedParticle)
            .Set("audioJump", Clip("Jump", 0.3f)).Set("audioExplode", Clip("Explode", 1)).Set("audioLand", Clip("Land", 0.2f));

        GameObject hud = Make("HUD Message", null, Vector3.zero);
        hud.AddComponent<TextMeshProUGUI>();
        var hudMessage = hud.AddComponent<HUDMessage>();

        GameObject universalAudio = Make("Universal Audio", null, Vector3.zero);
        universalAudio.AddComponent<AudioSource>();
        universalAudio.AddComponent<UniversalAudio>()
            .Set("audioGem", Clip("Gem", 0.2f)).Set("audioBoost", Clip("Boost", 0.5f)).Set("audioMagnet", Clip("Magnet", 0.5f))
            .Set("audioCountDown", Clip("Count Down", 0.3f)).Set("audioError", Clip("Error", 0.3f)).Set("audioGoal", Clip("Goal", 1));

        GameObject music = Make("Music Manager", null, Vector3.zero);
        music.tag = "MusicManager";
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>()
            .Set("musicGame", new[] { Clip("Game Tune 1", 90), Clip("Game Tune 2", 120) }).Set("musicMenu", Clip("Menu Tune", 60));

        GameObject ads = Make("Unity Ad Manager", null, Vector3.zero);
        ads.AddComponent<UnityAdManager>();
        GameObject eventSystem = Make("EventSystem", null, Vector3.zero);
        eventSystem.AddComponent<EventSystem>();

        GameObject canvas = Make("Canvas", null, Vector3.zero);
        Transform c = canvas.transform;
        GameObject pausePanel = Make("Pause Panel", c, Vector3.zero);
        GameObject pauseFirstButton = Make("Button Resume", pausePanel.transform, Vector3.zero);
        pausePanel.SetActive(false);
        GameObject gameOverPanel = Make("Game Over Panel", c, Vector3.zero);
        Transform g = gameOverPanel.transform;
        GameObject continueButton = Make("Button Continue", g, Vector3.zero);
        gameOverPanel.SetActive(false);
        GameObject panelControls = Make("Panel Controls", c, Vector3.zero);
        panelControls.SetActive(false);
        TextMeshProUGUI score = Label("Label Score", c), distance = Label("Label Distance", c);

        GameObject manager = Make("Game Manager", null, Vector3.zero);
        GameObject magnetParticle = Make("Magnet Particle", manager.transform, Vector3.zero);
        magnetParticle.SetActive(false);
        var gameManager = manager.AddComponent<GameManager>()
            .Set("postProcessingProfile", profile).Set("goalPrefab", goal).Set("magnetParticle", magnetParticle);
        gameManager.PossibleColours = new[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.4f, 0.8f, 0.4f) };
        gameManager.PossibleModelColours = new[] { Color.white, Color.red, Color.blue };
        gameManager.NumChunks = NumChunks;
        manager.AddComponent<UIManager>()
            .Set("labelScore", score).Set("labelDistance", distance).Set("labelFPS", Label("Label FPS", c))
            .Set("hudMessage", hudMessage)
            .Set("labelGameOverDistanceCurrent", Label("Label Distance Current", g))
            .Set("labelGameOverDistanceBest", Label("Label Distance Best", g))
            .Set("labelGameOverDistanceAverage", Label("Label Distance Average", g))
            .Set("labelGameOverGems", Label("Label Gems", g))
            .Set("gameOverFirstButton", continueButton).Set("pauseFirstButton", pauseFirstButton)
            .Set("panelControls", panelControls)
            .Set("UIElements", new[] { score.gameObject, distance.gameObject })
            .Set("ControlElements", new[] { Make("Button Left", c, Vector3.zero), Make("Button Right", c, Vector3.zero) });
        var ui = manager.GetComponent<UIManager>();
        ui.PausePanel = pausePanel;
        ui.GameOverPanel = gameOverPanel;
        manager.AddComponent<QualityManager>().Set("postProcessingProfile", profile);

        foreach (GameObject root in new[] { player, cameraContainer, hud, universalAudio, music, ads, eventSystem, canvas, manager })
            root.SetActive(true);
    }
}

/*
 * Builds the whole game scene in code at load, through RuntimeInitializeOnLoadMethod: the camera,
 * one object per manager with its field values, the pool's prefabs, the menu and HUD panels, and
 * the menu monsters. Each manager object is created inactive and kept in sceneObjects, so no
 * manager wakes until every field and every other manager is in place. The last loop in BuildScene
 * then activates them all in creation order. Prefabs are parentless inactive Parts that the pool
 * copies, and panels start inactive until the UI managers show them. Every sprite is the one
 * shared 1x1 blank, and every clip is one second long.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The start: builds in code the scene that the editor would hold, each manager on its own object
/// with its inspector values, the camera, the pool's prefabs, the UI panels and buttons and the menu
/// monsters. Art and sound are blank placeholders. Sizes suit a portrait screen with the camera
/// showing 10 units of height.
/// </summary>
public static class GameSceneBuilder
{
    //VARIABLES
    private static Sprite blankSprite;
    /// <summary>
    /// Holds only the manager objects made by Manager&lt;T&gt;, so the closing loop of BuildScene
    /// activates those and leaves the inactive prefabs alone.
    /// </summary>
    private static List<GameObject> sceneObjects;

    [RuntimeInitializeOnLoadMethod]
    private static void BuildScene()
    {
        // Must be set before the first Part call, because Part gives every object this sprite.
        blankSprite = BlankSprite();
        sceneObjects = new List<GameObject>();

        GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
        mainCamera.tag = "MainCamera";
        mainCamera.GetComponent<Camera>().orthographic = true;
        // An orthographic size is half the view height, so 5 shows 10 units; at z -10 the camera
        // sits in front of sprites at z 0.
        mainCamera.GetComponent<Camera>().orthographicSize = 5f;
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);

        #region MANAGERS
        GameManagerBehavior gameManager = Manager<GameManagerBehavior>("GameManager");
        gameManager.gameZoneCenter = new GameObject("GameZoneCenter");
        // These limits stay just inside the view: ±4.6 within the half height of 5, and ±2.6
        // within the half width of a 9:16 portrait screen (5 × 0.5625 ≈ 2.81).
        gameManager.verticalScreenLimits = new Vector2(-4.6f, 4.6f);
        gameManager.horizontalScreenLimits = new Vector2(-2.6f, 2.6f);
        // Six entries, one for each monster value from asteroid to UFO in TypeOfPooledObject.
        gameManager.deathCountByMob = new int[6];
        gameManager.timeOnGameOverScreenMax = 5f;

        Manager<PlayerPrefsBehavior>("PlayerPrefs").deathByMobsCount = new int[6];

        InputManagerBehavior inputManager = Manager<InputManagerBehavior>("InputManager");
        inputManager.touchSmooth = 10f;
        inputManager.triggeringThreshold = 0.05f;
        inputManager.doubleTouchMaxDelay = 0.5f;

        Manager<PlayerControllerBehavior>("PlayerController");
        Manager<AchievementManagerBehavior>("AchievementManager");
        PlayServiceBehavior playService = Manager<PlayServiceBehavior>("PlayService");
        Manager<AdsBehavior>("Ads").isAdsEnable = true;

        SpawnManagerBehavior spawnManager = Manager<SpawnManagerBehavior>("SpawnManager");
        spawnManager.spawnDelay = 1.5f;
        spawnManager.coinChance = 3;

        SoundManagerBehavior soundManager = Manager<SoundManagerBehavior>("SoundManager");
        soundManager.bgmSource = soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.sfxSource = soundManager.gameObject.AddComponent<AudioSource>();
        // The order must follow BGMTrack (entrance 0, mainLoop 1, mid 2), because PlayBGM indexes
        // this array by the cast track value.
        soundManager.bgmClips = new AudioClip[] { Clip("Entrance"), Clip("MainLoop"), Clip("Mid") };
        soundManager.playerDeathSFX = Clip("PlayerDeath");

        // The player and touch token get one copy each, and the monsters and coin three each;
        // GetPooledObject makes another copy when all are active. The pool manager's Awake reads
        // this array, so it has to be set before the closing activation loop.
        Manager<PoolManagerBehavior>("PoolManager").pools = new PoolManagerBehavior.Pool[]
        {
            Pool(TypeOfPooledObject.player, BuildPlayer(), 1),
            Pool(TypeOfPooledObject.touchToken, Part("TouchToken", null), 1),
            Pool(TypeOfPooledObject.asteroid, BuildAsteroid(), 3),
            Pool(TypeOfPooledObject.jumper, BuildJumper(), 3),
            Pool(TypeOfPooledObject.laserDude, BuildLaserDude(), 3),
            Pool(TypeOfPooledObject.rocket, BuildRocket(), 3),
            Pool(TypeOfPooledObject.smashDude, BuildSmashDude(), 3),
            Pool(TypeOfPooledObject.UFO, BuildUFO(), 3),
            Pool(TypeOfPooledObject.coin, BuildCoin(), 3)
        };
        #endregion

        #region UI
        UserInterfaceManagerBehavior_Menu menuUI = Manager<UserInterfaceManagerBehavior_Menu>("MenuUI");
        menuUI.mainMenuPanel = Panel("MainMenuPanel");
        menuUI.mainMenuBestTimeText = Label("Best", menuUI.mainMenuPanel, "");
        menuUI.mainMenuCurrencyText = Label("Coins", menuUI.mainMenuPanel, "");
        // The listeners bind to managers that have not woken yet; this works because a button is
        // only clicked after the closing loop has run.
        AddButton("Play", menuUI.mainMenuPanel, gameManager.RestartGame);
        AddButton("About", menuUI.mainMenuPanel, menuUI.DisplayAboutUsScreen);
        AddButton("Login", menuUI.mainMenuPanel, () => playService.DoTheLogin());
        // The menu monsters wait below the bottom edge and come out facing up.
        for (int i = -1; i <= 1; i++)
        {
            // The objects are named MenuMonster1 to MenuMonster3 for i = -1 to 1, and are parented
            // to the main menu panel, so they show and hide with it.
            EnemyBehavior_MainMenu menuMonster = Part("MenuMonster" + (i + 2), menuUI.mainMenuPanel.transform).AddComponent<EnemyBehavior_MainMenu>();
            // x is -1.8, 0 and 1.8, and y -5.6 is just under the view's bottom edge at -5.
            menuMonster.transform.localPosition = new Vector3(i * 1.8f, -5.6f, 0f);
            // Turning by z takes up to (-sin z, cos z). The left monster (i = -1) gets 20°, which
            // tilts it up and to the left, and the right one gets -20°, which tilts it up and to
            // the right.
            menuMonster.transform.localRotation = Quaternion.Euler(0f, 0f, i * -20f);
            menuMonster.distanceToTravelToOut = 5f;
            menuMonster.moveSideSpeed = 15f;
        }

        menuUI.gameOverPanel = Panel("GameOverPanel");
        menuUI.gameOverTimeText = Label("Time", menuUI.gameOverPanel, "");
        menuUI.gameOverBestTimeText = Label("Best", menuUI.gameOverPanel, "");
        // Only its GameObject is kept, because DisplayGameOverScreen shows or hides the mark
        // rather than changing its text.
        menuUI.newBestScoreMark = Label("NewBest", menuUI.gameOverPanel, "New best!").gameObject;
        menuUI.murdererText = Label("KilledBy", menuUI.gameOverPanel, "");
        Label("Hint", menuUI.gameOverPanel, "Double tap to play again");

        menuUI.aboutUsPanel = Panel("AboutUsPanel");
        Label("AboutUs", menuUI.aboutUsPanel, "Drag the player away from the monsters and grab the coins. Double tap to close.");

        UserInterfaceManagerBehavior_IngameUI ingameUI = Manager<UserInterfaceManagerBehavior_IngameUI>("IngameUI");
        ingameUI.hudPanel = Panel("HUD");
        ingameUI.survivalTimeText = Label("Time", ingameUI.hudPanel, "");
        ingameUI.currencyText = Label("Coins", ingameUI.hudPanel, "");
        ingameUI.bestTimeText = Label("Best", ingameUI.hudPanel, "");
        #endregion

        // Every manager wakes once the whole scene is set, as when a scene loads.
        foreach (GameObject sceneObject in sceneObjects)
        {
            // Objects wake in the order they were created, GameManager first; every field set
            // above is visible to each Awake.
            sceneObject.SetActive(true);
        }
    }

    #region BUILDING HELPERS
    /// <summary>
    /// The object is deactivated before AddComponent, so the component's Awake waits until the
    /// object is activated.
    /// </summary>
    private static T Manager<T>(string name) where T : MonoBehaviour
    {
        GameObject manager = new GameObject(name);
        manager.SetActive(false);
        sceneObjects.Add(manager);
        return manager.AddComponent<T>();
    }

    private static Sprite BlankSprite()
    {
        return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
    }

    private static AudioClip Clip(string name)
    {
        // 44100 samples on one channel at 44100 Hz make one second, created without streaming.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    private static PoolManagerBehavior.Pool Pool(TypeOfPooledObject type, GameObject prefab, int amount)
    {
        PoolManagerBehavior.Pool pool = new PoolManagerBehavior.Pool();
        pool.type = type;
        pool.prefab = prefab;
        pool.amount = amount;
        return pool;
    }

    //An object with a blank sprite; without a parent it is a prefab and stays inactive
    private static GameObject Part(string name, Transform parent)
    {
        GameObject part = new GameObject(name, typeof(SpriteRenderer));
        part.GetComponent<SpriteRenderer>().sprite = blankSprite;
        if (parent == null)
        {
            part.SetActive(false);
        }
        else
        {
            // worldPositionStays false keeps the child's local position at zero, so it sits on its
            // parent.
            part.transform.SetParent(parent, false);
        }
        return part;
    }

    /// <summary>
    /// The panel is created inactive and is only shown when a UI manager activates it.
    /// </summary>
    private static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name, typeof(RectTransform));
        panel.SetActive(false);
        PanelGrowthAnimation growth = panel.AddComponent<PanelGrowthAnimation>();
        growth.startScale = 50f;
        growth.growthSpeed = 5f;
        return panel;
    }

    /// <summary>
    /// Returns the Text so the caller can store it in a manager field; labels nobody stores keep
    /// their starting text.
    /// </summary>
    private static Text Label(string name, GameObject panel, string text)
    {
        GameObject label = new GameObject(name, typeof(RectTransform));
        label.transform.SetParent(panel.transform, false);
        Text labelText = label.AddComponent<Text>();
        labelText.text = text;
        return labelText;
    }

    private static void AddButton(string name, GameObject panel, UnityAction onClick)
    {
        GameObject button = new GameObject(name, typeof(RectTransform));
        button.transform.SetParent(panel.transform, false);
        // No reference to the button is kept; it is found later by its GameObject name.
        button.AddComponent<Button>().onClick.AddListener(onClick);
    }

    //A monster prefab: collider, EnemyBehavior, then its own movement script
    private static T Monster<T>(string name, float radius) where T : MonoBehaviour
    {
        GameObject monster = Part(name, null);
        // The radius is in world units, about the size of the 1 to 1.8 unit spacing used
        // elsewhere.
        monster.AddComponent<CircleCollider2D>().radius = radius;
        monster.AddComponent<EnemyBehavior>();
        return monster.AddComponent<T>();
    }

    //A monster's child whose touch kills through its root
    private static GameObject KillingPart(string name, Transform parent, Vector2 size, Vector2 offset)
    {
        GameObject part = Part(name, parent);
        BoxCollider2D partCollider = part.AddComponent<BoxCollider2D>();
        partCollider.size = size;
        partCollider.offset = offset;
        // Enemy_ColliderOnChild sits on the child that carries the collider, so contact with this
        // part is handled through the monster's root.
        part.AddComponent<Enemy_ColliderOnChild>();
        return part;
    }
    #endregion

    #region PREFABS
    private static GameObject BuildPlayer()
    {
        GameObject player = Part("Player", null);
        // Tagged Player, with a 0.3-unit circle collider on the root.
        player.tag = "Player";
        player.AddComponent<CircleCollider2D>().radius = 0.3f;
        player.AddComponent<_2dxFX_Twist>();

        // A separate child carries the heavy, high-drag Rigidbody2D (mass 10, drag 20).
        Rigidbody2D physicsToken = Part("PhysicsToken", player.transform).AddComponent<Rigidbody2D>();
        physicsToken.mass = 10f;
        physicsToken.drag = 20f;

        PlayerSkinManager skinManager = player.AddComponent<PlayerSkinManager>();
        PlayerSkinManager.PlayerSkin skin = new PlayerSkinManager.PlayerSkin();
        // The skin's own placeholder, so a body part shows it only once the skin is set.
        skin.body = skin.leftArm = skin.rightArm = skin.leftLeg = skin.rightLeg = BlankSprite();
        // There is only one skin, so any skin index other than 0 is out of range.
        skinManager.playerSkins = new PlayerSkinManager.PlayerSkin[] { skin };

        // Body, left arm, right arm, left leg, right leg: the order SetPlayerSkin expects.
        string[] bodyPartNames = { "Body", "LeftArm", "RightArm", "LeftLeg", "RightLeg" };
        // The array is sized from the names, so the renderers and names stay in step, five of
        // each.
        skinManager.bodyParts = new SpriteRenderer[bodyPartNames.Length];
        for (int i = 0; i < bodyPartNames.Length; i++)
        {
            GameObject bodyPart = Part(bodyPartNames[i], player.transform);
            // Each body part gets its own Rigidbody2D and PlayerPhysicsTransition.
            bodyPart.AddComponent<Rigidbody2D>();
            bodyPart.AddComponent<PlayerPhysicsTransition>();
            skinManager.bodyParts[i] = bodyPart.GetComponent<SpriteRenderer>();
        }
        return player;
    }

    private static GameObject BuildCoin()
    {
        GameObject coin = Part("Coin", null);
        coin.AddComponent<CircleCollider2D>().radius = 0.25f;
        CoinBehavior coinBehavior = coin.AddComponent<CoinBehavior>();
        // The coin's speed and travel distance are in world units.
        coinBehavior.coinSpeed = 0.5f;
        coinBehavior.coinMaxDistance = 2f;
        return coin;
    }

    private static GameObject BuildAsteroid()
    {
        MON_Asteroid asteroid = Monster<MON_Asteroid>("Asteroid", 0.4f);
        asteroid.moveSpeed = 2f;
        return asteroid.gameObject;
    }

    private static GameObject BuildJumper()
    {
        MON_Jumper jumper = Monster<MON_Jumper>("Jumper", 0.35f);
        jumper.maxspeed = 4f;
        jumper.minSpeed = 0.5f;
        jumper.slowDownRate = 0.97f;
        jumper.speedSmoother = 1f;
        return jumper.gameObject;
    }

    private static GameObject BuildLaserDude()
    {
        MON_LaserDude laserDude = Monster<MON_LaserDude>("LaserDude", 0.4f);
        Transform root = laserDude.transform;
        // Two entries in dudeSprites, both the shared blank.
        laserDude.dudeSprites = new Sprite[] { blankSprite, blankSprite };
        Part("Dude", root);
        laserDude.topMouthBeam = Part("TopMouthBeam", root);
        // The mouth beam starts hidden.
        laserDude.topMouthBeam.SetActive(false);
        // The beam grows from the mouth along its local -x, which the aim turns toward the player, by its
        // x scale in units.
        laserDude.laserBeam = KillingPart("LaserBeam", root, new Vector2(1f, 0.3f), new Vector2(-0.5f, 0f));
        laserDude.laserBeam.SetActive(false);

        laserDude.moveSpeed = 1f;
        laserDude.delayBeforeShooting = 1.5f;
        laserDude.laserMinScaleX = 0.1f;
        laserDude.laserMaxScaleX = 8f;
        laserDude.laserSmoother = 0.5f;
        return laserDude.gameObject;
    }

    private static GameObject BuildRocket()
    {
        MON_Rocket rocket = Monster<MON_Rocket>("Rocket", 0.3f);
        rocket.moveSpeed = 2.5f;
        rocket.cycleLength = 5f;
        rocket.cycleMagnitude = 0.5f;
        return rocket.gameObject;
    }

    private static GameObject BuildSmashDude()
    {
        MON_SmashDude smashDude = Monster<MON_SmashDude>("SmashDude", 0.4f);
        // Both smash parts are killing children of the same monster: the little one 0.5 × 0.6
        // units and the big one 0.9 × 0.8 units, each centred on it.
        smashDude.littleSmashDude = KillingPart("LittleSmashDude", smashDude.transform, new Vector2(0.5f, 0.6f), Vector2.zero);
        smashDude.bigSmashDude = KillingPart("BigSmashDude", smashDude.transform, new Vector2(0.9f, 0.8f), Vector2.zero);
        smashDude.distanceThreshold = 0.1f;
        smashDude.littleDudeMovSpeed = 3f;
        smashDude.distanceLittleDudeToTravel = 1.5f;
        smashDude.timeToWaitBeforeBigDude = 0.3f;
        smashDude.bigDudeMovSpeed = 4f;
        smashDude.distanceBigDudeToTravel = 3f;
        return smashDude.gameObject;
    }

    private static GameObject BuildUFO()
    {
        MON_UFO ufo = Monster<MON_UFO>("UFO", 0.45f);
        // The saucer is purely visual; the 0.45 collider is on the root.
        Part("Saucer", ufo.transform);
        ufo.moveSpeed = 1.5f;
        ufo.cycleLength = 3f;
        ufo.cycleMagnitude = 0.8f;
        return ufo.gameObject;
    }
    #endregion
}

// The game's scenes and prefabs, built as Unity's scene files would hold them: the game's own components with
// their fields set and their buttons wired as the scripts expect, and only what a script reads. Art is blank.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// MakePrefabs fills the static fields once; each scene builder runs on every load of its scene,
/// builds all of that scene's objects anew and hands the shared prefabs to the components that use
/// them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Indexed by episode world, 0 to 2; these names label the backgrounds, foliage and menu
    /// pictures.
    /// </summary>
    static readonly string[] worldNames = { "Forest", "Snow", "Lava" };

    /// <summary>
    /// One colour per episode world, indexed like worldNames; the values match MissionButton's
    /// colours, rounded.
    /// </summary>
    static readonly Color[] textColors =
    {
        new Color(0.87f, 0.54f, 0.35f), new Color(0.78f, 0.76f, 0.78f), new Color(0.97f, 0.78f, 0.03f)
    };

    static readonly Color[] outlineColors =
    {
        new Color(0.5f, 0.25f, 0.13f), new Color(0.42f, 0.43f, 0.42f), new Color(0.57f, 0.44f, 0.02f)
    };

    /// <summary>
    /// Set only by MakePrefabs; a scene builder that ran before it would hand null prefabs to its
    /// components.
    /// </summary>
    static GameObject[] blocks, planes, backgrounds;
    static GameObject line, magnet, border, audioSource, tutorialStart, tutorialEnd;
    static MissionButton missionButton;
    static Sprite soundOn, soundOff, musicOn, musicOff;

    public static void Register()
    {
        Engine.Prefab(MakePrefabs);
        // EmptyScene holds only a Loader object carrying EmptySceneScript.
        Engine.AddScene("EmptyScene", () => new GameObject("Loader").AddComponent<EmptySceneScript>());
        Engine.AddScene("MainMenu", MainMenu);
        // Both mission scenes share one builder; the flag only adds the tutorial objects at the
        // end.
        Engine.AddScene("TwistedWay", () => Mission(false));
        Engine.AddScene("Tutorial", () => Mission(true));
    }

    static bool MakePrefabs()
    {
        soundOn = Art("sound on", 1, 1);
        soundOff = Art("sound off", 1, 1);
        musicOn = Art("music on", 1, 1);
        musicOff = Art("music off", 1, 1);
        // 57 blocks, since the difficulty split in Block sums 16 + 18 + 19 + 4.
        blocks = Enumerable.Range(0, 57).Select(Block).ToArray();
        planes = Enumerable.Range(0, 3).Select(Plane).ToArray();
        backgrounds = Enumerable.Range(0, 3).Select(Background).ToArray();
        line = new GameObject("Line");
        line.AddComponent<DrawingLine>();
        magnet = new GameObject("Magnet");
        magnet.layer = 14;
        Picture("Sprite", magnet.transform, Art("magnet", 1, 1));
        Trigger(magnet, 0.5f);
        magnet.AddComponent<Animator>();
        magnet.AddComponent<MagnetDestroyer>();
        border = Border("End Border", 0);
        // The start gate sits at x 3 and the end gate at x 30; only the start has isStart set.
        tutorialStart = Gate("Tutorial Start", 3);
        tutorialStart.AddComponent<TutorialTrigger>().isStart = true;
        tutorialEnd = Gate("Tutorial End", 30);
        tutorialEnd.AddComponent<TutorialTrigger>();
        audioSource = new GameObject("Audio Source");
        audioSource.AddComponent<AudioSource>();

        // A status row of three star images, given to the mission button's SubMenuManager as its
        // status prefab.
        var status = Ui("Mission_Status", null);
        for (int i = 0; i < 3; i++)
            Ui("Star " + i, status.transform).AddComponent<Image>();
        // MissionButton.Setup looks up the SubMenuManager on this same object and the Text in its
        // children, so both must stay on this button.
        var button = Press("Mission Button", null, null);
        var subMenu = button.gameObject.AddComponent<SubMenuManager>();
        subMenu.prefab_MisStatus = status;
        button.onClick.AddListener(subMenu.MissionsButtons);
        missionButton = button.gameObject.AddComponent<MissionButton>();
        Label("Label", button.transform);

        // Kept out of every scene and registered in Resources under its own name so it can be
        // loaded from there.
        var vote = Ui("VoteSuggestion_2", null).AddComponent<VoteSuggestion>();
        vote.titleText = Label("Title", vote.transform);
        vote.subTitleText = Label("Subtitle", vote.transform);
        vote.yesButtonText = Label("Text", Press("Yes", vote.transform, vote.OnPositiveButton).transform);
        vote.noButtonText = Label("Text", Press("No", vote.transform, vote.OnNegativeButton).transform);
        // Empty fonts fill the two font fields.
        vote.bdCartoonShoutFont = new Font();
        vote.underDogFont = new Font();
        Resources.Register("VoteSuggestion_2", vote.gameObject);
        return true;
    }

    static GameObject Block(int index)
    {
        // 16 easy, 18 normal, 19 hard and 4 extreme: one block a mission of each difficulty world.
        var difficulty = index < 16 ? global::Block.Difficult.Easy : index < 34 ? global::Block.Difficult.Normal
            : index < 53 ? global::Block.Difficult.Hard : global::Block.Difficult.Extreme;
        // For example, index 15 is Easy, 16 is Normal, 34 is Hard and 53 is Extreme.
        var block = new GameObject("Block " + index);
        block.AddComponent<Block>().difficult = difficulty;
        block.AddComponent<SortingScript>();
        block.AddComponent<Destroyer>();
        // Widths cycle from 8 to 12 by index modulo 5, so block 7 is 10 wide; the rock sprite and
        // the Edge collider share that width and the 1.5 height.
        float width = 8 + index % 5;
        var rock = Art("rock " + index, width, 1.5f);
        var colorizer = block.AddComponent<VELNONIX_RockColorizer>();
        // Fill, decor and outline share one sprite at y -4, the same place as the Edge collider.
        colorizer.fill = Picture("Rock", block.transform, rock, 0, -4);
        colorizer.decor = Picture("Decor", block.transform, rock, 0, -4);
        colorizer.outline = Picture("Outline", block.transform, rock, 0, -4);
        var edge = Node("Edge", block.transform, 0, -4);
        edge.AddComponent<Edge>();
        edge.AddComponent<BoxCollider2D>().size = new Vector2(width, 1.5f);
        // The coins Mission counts for a block of this difficulty.
        int coins = new[] { 4, 6, 8, 8 }[(int)difficulty];
        for (int i = 0; i < coins; i++)
        {
            // Coins are spaced 1.2 apart and centred on the block: four coins sit at x -1.8, -0.6,
            // 0.6 and 1.8.
            var coin = Node("Coin", block.transform, (i - (coins - 1) / 2f) * 1.2f, 0);
            coin.tag = "Coins";
            coin.AddComponent<SpriteRenderer>().sprite = Art("coin", 0.5f, 0.5f);
            Trigger(coin, 0.4f);
            // A kinematic body with a trigger circle reports overlaps without being pushed by
            // physics.
            coin.AddComponent<Rigidbody2D>().isKinematic = true;
            coin.AddComponent<Animator>();
            coin.AddComponent<CoinDestroyer>();
        }
        return block;
    }

    static GameObject Plane(int index)
    {
        var plane = new GameObject("Plane " + index);
        plane.tag = "Player";
        plane.layer = 11;
        var player = plane.AddComponent<Player>();
        var follow = plane.AddComponent<FollowWaypointsScript>();
        // Plane i gets a top speed of 8 + i, so 8, 9 and 10, with a shared minimum speed and
        // acceleration.
        follow.maxSpeed = 8 + index;
        follow.minSpeed = 4;
        follow.acceleration = 2;
        // The body picture's transform, not the plane's own, is what FollowWaypointsScript gets as
        // body.
        follow.body = Picture("Body", plane.transform, Art("plane " + index, 1, 0.5f)).transform;
        player.waypointScript = follow;
        plane.AddComponent<Rigidbody2D>().isKinematic = true;
        // A 1 by 0.5 rectangle, matching the size of the body sprite.
        plane.AddComponent<PolygonCollider2D>().points = new[]
        {
            new Vector2(-0.5f, -0.25f), new Vector2(0.5f, -0.25f), new Vector2(0.5f, 0.25f), new Vector2(-0.5f, 0.25f)
        };
        plane.AddComponent<Animator>();
        // The magnet field is a player-tagged trigger of radius 6.5 holding a pulse and a timer
        // label, and it is built inactive.
        var field = Node("Magnet Field", plane.transform);
        field.tag = "Player";
        Trigger(field, 6.5f);
        Picture("Pulse", field.transform, Art("magnet field", 1, 1)).gameObject.AddComponent<Animator>();
        Label("Magnet Timer", field.transform).gameObject.AddComponent<TimeMagnetUI>();
        field.SetActive(false);
        return plane;
    }

    static GameObject Background(int biome)
    {
        var background = new GameObject(worldNames[biome] + " Background");
        background.AddComponent<SortingParallaxScript>();
        var layer = Node("Far", background.transform);
        var scrolling = layer.AddComponent<ScrollingScriptSE>();
        scrolling.ratio = 2;
        scrolling.isLooping = true;
        // Three 20-wide tiles at x 0, 20 and 40 sit edge to edge for the looping scroller.
        for (int i = 0; i < 3; i++)
            Picture("Tile " + i, layer.transform, Art(worldNames[biome] + " hills", 20, 10), i * 20, 0);
        return background;
    }

    static GameObject Border(string name, float x)
    {
        // A border is a Gate with the EndMission tag.
        var go = Gate(name, x);
        go.tag = "EndMission";
        return go;
    }

    /// <summary>
    /// A root-level trigger box, 1 wide and 20 tall, centred at (x, 0).
    /// </summary>
    static GameObject Gate(string name, float x)
    {
        var go = Node(name, null, x, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1, 20);
        return go;
    }

    static void MainMenu()
    {
        MainCamera();
        // BlocksController receives all 57 block prefabs.
        new GameObject("GameOptions").AddComponent<GameOptions>();
        new GameObject("BlocksController").AddComponent<BlocksController>().Blocks = blocks;
        Audio();
        var canvas = Canvas();
        var fader = Fader(canvas);
        // The shop starts before the achievements, whose Start reads the bought planes.
        var shop = Ui("Plane Shop", canvas).AddComponent<BuyPlanes>();
        // One display node per plane, each with its own body picture and alpha control.
        shop.planesArray = Enumerable.Range(0, 3).Select(i =>
        {
            var shown = Node("Plane " + i, shop.transform);
            Picture("Body", shown.transform, Art("plane " + i, 1, 0.5f));
            shown.AddComponent<AlphaController>();
            return shown;
        }).ToArray();
        shop.notEnoughCoinText = Label("Not Enough Coins", shop.transform);
        shop.shadow = Ui("Shadow", shop.transform).AddComponent<Image>();
        shop.priceText = Tmp("Price", shop.transform);
        shop.lockButton = Press("Buy", shop.transform, shop.PurchaseButton).gameObject;
        shop.leftButPlane = Press("Left", shop.transform, shop.Left).gameObject;
        shop.rightButPlane = Press("Right", shop.transform, shop.Right).gameObject;
        ((RectTransform)shop.leftButPlane.transform).anchorMax = ((RectTransform)shop.rightButPlane.transform).anchorMax = new Vector2(0.5f, 0.3f);
        ((RectTransform)shop.leftButPlane.transform).offsetMin = new Vector2(-400, -50);
        ((RectTransform)shop.rightButPlane.transform).offsetMax = new Vector2(400, 50);
        var manager = new GameObject("GamePrefsManager");
        var prefs = manager.AddComponent<GamePrefsManager>();
        prefs.plane = planes;
        // AchievementManager goes on the same object as GamePrefsManager, and the badge and
        // picture it returns also feed MenuManager.
        var (badge, picture) = Achievements(manager, canvas);
        // This button has no image and no canvas parent, but the click command still reaches it by
        // the name GamePrefsManager, because Click matches names only.
        manager.AddComponent<Button>().onClick.AddListener(prefs.Cheats);
        // Built inactive; LoadingSpecialView.LoadScene shows it when a mission scene starts
        // loading.
        prefs.loadingSpecialView = Ui("Loading", canvas, false).AddComponent<LoadingSpecialView>();
        Label("Text", prefs.loadingSpecialView.transform, "LOADING...");

        // MenuManager's actions are wired below as each button is made.
        var menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        var sound = Press("Sound Settings", canvas, menu.SoundsSettingsToggle);
        var music = Press("Sound Settings-2", canvas, menu.MusicSettingsToggle);
        var exit = Label("Attention Exit", canvas);
        // Entry i is the click for world i, matching the Biome i that World receives.
        UnityAction[] worldClicks = { menu.FirstBiomeButton, menu.SecondBiomeButton, menu.ThirdBiomeButton };
        var worlds = Enumerable.Range(0, 3).Select(i => World("biome " + (i + 1), (Biome)i, canvas, worldClicks[i])).ToArray();
        // Named without "biome", which would put them in the seven world slots.
        UnityAction[] levelClicks = { menu.EasyBiome, menu.NormalBiome, menu.HardBiome, menu.ExtremeBiome };
        var levels = new[] { "Easy", "Normal", "Hard", "Extreme" }.Select((n, i) => Press(n, canvas, levelClicks[i]).gameObject).ToArray();
        var endless = Press("biome Infinitive", canvas, null);
        // The endless button gets InfinitiveMissionButton and its own images: a hidden lock, fill,
        // outline, decor, two play arrows and a cup.
        var infinitive = endless.gameObject.AddComponent<InfinitiveMissionButton>();
        endless.onClick.AddListener(infinitive.OnButtonClick);
        Tmp("Text", endless.transform);
        infinitive.lockImage = Ui("Lock", endless.transform, false).AddComponent<Image>();
        infinitive.fill = Ui("Fill", endless.transform).AddComponent<Image>();
        infinitive.outline = Ui("Outline", endless.transform).AddComponent<Image>();
        infinitive.decor = Ui("Decor", endless.transform).AddComponent<Image>();
        infinitive.playArrow_0 = Ui("Play Arrow", endless.transform).AddComponent<Image>();
        infinitive.playArrow_1 = Ui("Play Arrow-2", endless.transform).AddComponent<Image>();
        infinitive.cupImage = Ui("Cup", endless.transform).AddComponent<Image>();
        // One inactive foliage object per episode world, in worldNames order.
        infinitive.folige = worldNames.Select(n => Ui(n + " Foliage", endless.transform, false)).ToArray();
        var delete = Press("Delete Data", canvas, null);
        // Delete Data runs DisplayModalPanel.OnLoad, and ModalPanel.Instance finds the Modal
        // object below by its type.
        delete.onClick.AddListener(delete.gameObject.AddComponent<DisplayModalPanel>().OnLoad);
        var modal = Ui("Modal", canvas).AddComponent<ModalPanel>();
        modal.modalPanelObject = Ui("Panel", modal.transform, false);
        modal.question = Label("Question", modal.modalPanelObject.transform);
        // Yes and No get no listener here; ModalPanel.Choice adds them each time it asks a
        // question.
        modal.yesButton = Press("Yes", modal.modalPanelObject.transform, null);
        modal.noButton = Press("No", modal.modalPanelObject.transform, null);
        Tmp("Credits", canvas);
        var home = Press("Home", canvas, menu.BackToHomeButton);
        var coins = Tmp("Coins", canvas);
        coins.gameObject.AddComponent<TextBestScore>();

        // A grid of 6 by 4 whose button list starts empty.
        var missions = Ui("Missions", canvas).AddComponent<MissionsButtersPositioner>();
        missions.buttonsX = 6;
        missions.buttonsY = 4;
        missions.d = 108;
        missions.buttons = new RectTransform[0];
        missions.normalPerfabs = new[] { missionButton };
        // One special button a world (its last mission): the positioner takes its first fill from them.
        missions.uniquePerfabs = new[] { missionButton };
        missions.greenUniqueButtonsPositions = new[] { 10 };
        missions.whiteUniqueButtonsPositions = new[] { 14 };
        missions.redUniqueButtonsPositions = new[] { 19 };
        missions.homeButton = home;

        var list = Ui("Achievement List", canvas, false);
        // Built inactive with its positioner; it shares the home button with the missions grid.
        var positioner = list.AddComponent<AchievementButtonsPositioner>();
        positioner.buttonsX = 8;
        positioner.buttonsY = 4;
        positioner.d = 108;
        positioner.homeButton = home;
        // 32 cells, one for each slot of the 8 by 4 grid.
        var cells = Enumerable.Range(0, 32).Select(i => Ui("Cell " + i, list.transform)).ToArray();
        foreach (var cell in cells)
        {
            cell.AddComponent<Image>();
            Label("Label", cell.transform).gameObject.AddComponent<NicerOutline>();
        }
        positioner.buttons = cells.Select(c => (RectTransform)c.transform).ToArray();

        new GameObject("SwipeDetector").AddComponent<SwipeDetector>();

        // Three root-level pictures, each 20 by 10, one per world.
        menu.biomesArray = worldNames.Select(n => Picture(n, null, Art(n + " menu", 20, 10)).gameObject).ToArray();
        menu.infoButton = Press("Info", canvas, menu.InfoButton);
        // Thirteen objects in all: the sound, music, exit and info controls, three worlds, four
        // levels, and the endless and delete buttons.
        menu.mainMenuButtons = new[] { sound.gameObject, music.gameObject, exit.gameObject, menu.infoButton.gameObject }
            .Concat(worlds).Concat(levels).Concat(new[] { endless.gameObject, delete.gameObject }).ToArray();
        // Home is the only sub-menu button.
        menu.subMenuButtons = new[] { home.gameObject };
        menu.achievementButton = Press("Achievements", canvas, menu.ShowAchievements).gameObject;
        menu.achievementsList = cells;
        menu.enabledAudio = soundOn;
        menu.disabledAudio = soundOff;
        menu.enabledAudio_1 = musicOn;
        menu.disabledAudio_1 = musicOff;
        menu.textColors = textColors;
        menu.outLineColors = outlineColors;
        menu.subMenu = missions.gameObject;
        menu.achievementListObj = list;
        menu.achievement = badge;
        menu.achievementPic = picture;
        menu.scoreText = coins;
        menu.infoText = "CREDITS\nGame design, code, art and sound by the team.\nThanks for playing!";
        menu.screenFaderSE = fader;
    }

    static void Mission(bool tutorial)
    {
        var camera = MainCamera();
        // MissionManager, line drawing and camera tracking all live on the main camera.
        var mission = camera.AddComponent<MissionManager>();
        var draw = camera.AddComponent<DrawLineMouseSE>();
        camera.AddComponent<TrackingCamera>();
        draw.linePrefab = line;
        // One ink limit per plane index: 20, 25 and 30.
        draw.maxInkByPlane = new float[] { 20, 25, 30 };
        mission.chanceMagnetSpawn = 0.5f;
        mission.Background = backgrounds;
        mission.Magnet = magnet;
        // The collider of the End Border prefab at x 0 is handed over, not an object built in this
        // scene.
        mission.endMissionBorder = border.GetComponent<Collider2D>();
        mission.animProp = new Animator[0];
        Node("Start position", null, -6, 0);
        // Each mission scene gets its own GamePrefsManager with the plane prefabs and, through
        // Achievements, an AchievementManager.
        var manager = new GameObject("GamePrefsManager");
        manager.AddComponent<GamePrefsManager>().plane = planes;
        Audio();
        var canvas = Canvas();
        Fader(canvas);
        Achievements(manager, canvas);

        // The score text carries ScoreManager, with the points and bonus texts as its children.
        var score = Tmp("Score", canvas, "SCORE");
        var scoring = score.gameObject.AddComponent<ScoreManager>();
        scoring.pointsText = Tmp("Points", score.transform);
        scoring.bonusText = Tmp("Bonus", score.transform);
        Label("Ink", canvas).gameObject.AddComponent<Ink>();
        var gauge = Node("Ink Status", camera.transform);
        var inkStatus = gauge.AddComponent<InkStatus_Script>();
        inkStatus.cellColors = new[] { Color.white, Color.gray, Color.red };
        inkStatus.inkBackground = Node("Ink Background", camera.transform).transform;
        // Ten cells are stacked 0.35 apart, from y 0 to y 3.15, under a gauge that is a child of
        // the camera.
        for (int i = 0; i < 10; i++)
            Picture("Cell " + i, gauge.transform, Art("ink cell", 0.3f, 0.3f), 0, i * 0.35f);

        var ui = new GameObject("UI Manager").AddComponent<InGameUIManagerScript>();
        ui.pause = Press("Pause", canvas, ui.PressButtonPause).gameObject;
        ui.play = Press("Play", canvas, ui.PressButtonPlay).gameObject;
        // Retry and Menu exist twice, here and in End Mission; Click takes the first interactable,
        // enabled one it finds by that name.
        ui.restart = Press("Retry", canvas, ui.EndMission_RetryButton).gameObject;
        ui.backToMenu = Press("Menu", canvas, ui.EndMission_MenuButton).gameObject;
        ui.soundSettings_0 = Press("Sound", canvas, ui.SoundsSettingsToggle).gameObject;
        ui.soundSettings_1 = Press("Music", canvas, ui.MusicSettingsToggle).gameObject;
        ui.image = Ui("Image", canvas);
        ui.score = Ui("Pause Score", canvas);
        ui.title = Label("Title", canvas).gameObject;
        ui.title.AddComponent<NicerOutline>();
        // Sprite pairs in on, off order for the sound and music toggles.
        ui.soundSpriteState_0 = new[] { soundOn, soundOff };
        ui.soundSpriteState_1 = new[] { musicOn, musicOff };
        ui.titlesColors = textColors;
        ui.outlineColors = outlineColors;
        // Built inactive; it holds the end text, its three buttons, the score labels and three
        // hidden stars that go to MissionManager.
        var end = ui.EndMissionUI = Ui("End Mission", canvas, false);
        Tmp("FinalMissionText", end.transform);
        Press("NextMission", end.transform, ui.EndMission_NextMissionButton);
        Press("Retry", end.transform, ui.EndMission_RetryButton);
        Press("Menu", end.transform, ui.EndMission_MenuButton);
        Label("Coins", Ui("Score", end.transform, false).transform);
        Label("FinalScore", end.transform, "", false);
        mission.finalScore = Label("Mission Score", end.transform, "", false);
        var stars = Ui("Stars", end.transform);
        mission.propellersInTheEnd = Enumerable.Range(0, 3).Select(i => Ui("Star " + i, stars.transform, false)).ToArray();

        if (tutorial)
        {
            // The tutorial steps also live on the camera and take the start and end gate prefabs.
            var steps = camera.AddComponent<TutorialMission>();
            steps.startOfTutorial = tutorialStart;
            steps.endOfTutuorial = tutorialEnd;
            steps.tutorialAnim = Node("Tutorial Hint", null);
            Node("Hand", steps.tutorialAnim.transform).AddComponent<Animator>();
            steps.tutorialAnim.SetActive(false);
            // Extra camera and vignette objects, with the vignette switched off from the start.
            steps.statusCamera = new GameObject("Status Camera").AddComponent<Camera>();
            steps.vignetteScript = new GameObject("Vignette").AddComponent<VignetteAndChromaticAberration>();
            steps.vignetteScript.gameObject.SetActive(false);
            // A second End Border at x 40, placed in the tutorial scene itself.
            Border("End Border", 40);
        }
    }

    static GameObject MainCamera()
    {
        // Tagged MainCamera so that Camera.main returns it; at z -10 it sits in front of the scene
        // at z 0.
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    static Transform Canvas()
    {
        // Sized to 1920 by 1080 through offsetMax.
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        ((RectTransform)canvas.transform).offsetMax = new Vector2(1920, 1080);
        return canvas.transform;
    }

    static ScreenFaderSE Fader(Transform canvas)
    {
        // Image and ScreenFaderSE share one object under the canvas.
        var fader = Ui("Screen Fader", canvas);
        fader.AddComponent<Image>();
        return fader.AddComponent<ScreenFaderSE>();
    }

    static void Audio()
    {
        var container = new GameObject("AudioContainer").AddComponent<AudioContainer>();
        container.AudioSource = audioSource;
        // One list per SoundType name in declaration order, each holding a single one-second clip
        // named after that sound.
        container.soundTypeByName = Enum.GetNames(typeof(SoundType))
            .Select(n => new MyAudioList { list = { new MyAudioClip { audioClip = Clip(n, 1) } } }).ToArray();
        // The four music clips go into the private fields backgroundClip_0 to backgroundClip_3 by
        // reflection; if a field is missing, GetField returns null and SetValue throws.
        for (int i = 0; i < 4; i++)
            typeof(AudioContainer).GetField("backgroundClip_" + i, BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(container, Clip("music " + i, 120));
    }

    /// <summary>
    /// A silent mono clip at 44100 Hz, so 120 seconds is 5,292,000 samples.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);

    // The badge (child 1 its title) and its picture, shown by AchievementManager and MenuManager.
    static (GameObject, GameObject) Achievements(GameObject manager, Transform canvas)
    {
        // The badge starts hidden on the canvas; the picture is a hidden sprite outside the
        // canvas.
        var badge = Ui("Achievement", canvas, false);
        // Back is made first so that Title becomes child 1.
        Ui("Back", badge.transform);
        Label("Title", badge.transform).gameObject.AddComponent<NicerOutline>();
        Ui("Glow", badge.transform);
        Ui("Rays", badge.transform);
        Ui("Tap", badge.transform);
        var picture = new GameObject("Achievement Picture");
        picture.AddComponent<SpriteRenderer>();
        picture.SetActive(false);
        var achievements = manager.AddComponent<AchievementManager>();
        achievements.achievementObject = badge;
        achievements.achievementPicture = picture;
        achievements.spritesOpenWorld = new[] { Art("snow world", 2, 2), Art("lava world", 2, 2), Art("last world", 2, 2) };
        achievements.newRecordAchievementSpite = Art("new record", 2, 2);
        return (badge, picture);
    }

    static GameObject World(string name, Biome biome, Transform canvas, UnityAction onClick)
    {
        var button = Press(name, canvas, onClick);
        var world = button.gameObject.AddComponent<BiomeButton>();
        world.biome = biome;
        // The biome indexes the three outline colours, so only the episode worlds fit here.
        world.outlineColor = outlineColors[(int)biome];
        Tmp("Text", button.transform);
        world.lockImage = Ui("Lock", button.transform, false).AddComponent<Image>();
        return button.gameObject;
    }

    static Sprite Art(string name, float width, float height)
    {
        // At 100 pixels per unit the sprite measures width by height units; Art("rock", 10, 1.5f)
        // makes a 1000 by 150 texture with its pivot in the centre.
        var sprite = Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100);
        sprite.name = name;
        return sprite;
    }

    static GameObject Node(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the local values are kept; a null parent leaves the object
        // at the root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        // The active state is set after parenting, so an inactive node is hidden from the start.
        go.SetActive(active);
        return go;
    }

    static SpriteRenderer Picture(string name, Transform parent, Sprite sprite, float x = 0, float y = 0)
    {
        var renderer = Node(name, parent, x, y).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    static void Trigger(GameObject go, float radius)
    {
        // Trigger circles serve the magnet, the coins and the magnet field.
        var circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
    }

    static Button Press(string name, Transform parent, UnityAction onClick)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // A null action leaves the button with no listener, for buttons wired later or not at all.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        // Legacy Text, the type that ModalPanel and MissionButton use; Tmp makes the TextMeshPro
        // labels.
        var label = Ui(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }
}

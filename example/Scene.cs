/*
 * Construction first clears the shared static flags, then creates each manager's object with Add
 * and wires its fields and lists. It finishes with the game manager and the stage blocks, whose
 * positions depend on the game manager's stage spacing. The helpers Object, Add and many build a
 * new object on each call, so no two list items are the same object. After construction, Hold,
 * Release and TapPerfectButton set pointer state through Host, and Play advances time in whole
 * frames. Status and BallsInFlight then read the result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part, in place of a Unity scene: builds the objects of one level in code, sets their
/// fields as the editor would, and plays frames at 60 a second. The tests use this scene too.
/// </summary>
public class Scene
{
    /// <summary>
    /// One frame of Play, in seconds; Play rounds every duration to a whole number of these.
    /// </summary>
    public const float FrameTime = 1f / 60;
    /// <summary>
    /// BlockCount stages are built, each ring gets ObstaclesPerRing obstacles, and each of the two
    /// pools gets BallsPerPool balls, all inactive at the start.
    /// </summary>
    public const int BlockCount = 2, ObstaclesPerRing = 2, BallsPerPool = 10;

    public Player player;
    public GameManager gameManager;
    public ColorManager colorManager;
    public PerfectManager perfectManager;
    public SpecialModeManager specialModeManager;
    public SettingsManager settingsManager;
    public UiManager uiManager;
    public MarketManager marketManager;
    public PaintBallMarketManager paintBallMarketManager;
    public BallPool ballPool;
    public PaintBallPool paintBallPool;
    public DragToStart dragToStart;
    public RateUsManager rateUsManager;
    public Purchaser purchaser;
    public RoadControlForControl roadControl;
    public MagicCharge magicCharge;
    public List<MeshRenderer> miniMididCyclinders;
    /// <summary>
    /// The perfect button sits here, with a 200 by 200 rect centred on its local origin;
    /// TapPerfectButton presses at this point, while Program's hold is at a different point, (540,
    /// 800).
    /// </summary>
    public readonly Vector3 perfectButtonPosition = new Vector3(900, 300, 0);

    /// <summary>
    /// Counts the colours made so far; newColor divides it by 256 for red, so the first colour has
    /// red 1/256, the second 2/256, and so on.
    /// </summary>
    int madeColors;

    /// <summary>
    /// Static fields keep their values for the whole process, so the constructor clears the shared
    /// flags before building; this lets each new Scene, such as one a test makes, start from the
    /// same state.
    /// </summary>
    public Scene()
    {
        Host.Reset();
        GameManager.PaintMode = false;
        GameManager.EnvironmentModeActive = false;
        Values.CiftEngelActiveStatus = false;
        Values.NoAds = false;

        // Player is built first, with two character objects that each get an Animator, because
        // CharacterOption plays its animations through the Animator on its own object.
        player = Add<Player>("Player");
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.cameraContainer = Object("Camera Container").transform;
        for (int i = 0; i < 2; i++)
            Add<CharacterOption>("Character " + i, player.transform).gameObject.AddComponent<Animator>();
        player.coloredBallGo = Object("Colored Ball", player.transform);
        player.coloredBallMaterial = new Material();
        player.particleSystem = Add<ParticleSystem>("Konfek", null, false);

        colorManager = Add<ColorManager>("Color Manager");
        buildThemes();

        specialModeManager = Add<SpecialModeManager>("Special Mode Manager");
        // With a single entry, getCurrentStageStartBallCount returns 30 whatever the saved index,
        // since any index modulo 1 is 0, so isThereABallLimit is true.
        specialModeManager.startBallCountList = new List<int> { 30 };
        specialModeManager.remainingBallCountText = Add<Text>("Remaining Ball Count");
        // The completed panel starts hidden and is the only entry of panels, so isAnyUIOpen stays
        // false until specialModeCompleted shows it.
        specialModeManager.specialModeCompletedPanel = Object("Special Mode Completed Panel", null, false);
        specialModeManager.panels = new List<GameObject> { specialModeManager.specialModeCompletedPanel };

        settingsManager = Add<SettingsManager>("Settings Manager");
        settingsManager.settingsCanvas = Add<Canvas>("Settings Canvas", null, false);
        settingsManager.toggleForDisplayChar = Add<Toggle>("Display Character");
        settingsManager.toggleForDisplayChar.isOn = true;
        settingsManager.toggleForShowBallInsteadOfChar = Add<Toggle>("Show Ball");
        settingsManager.toggleForDisplayRoad = Add<Toggle>("Display Road");
        settingsManager.toggleForDisplayRoad.isOn = true;
        settingsManager.cameraPlayerZDistance = -2f;
        // Every colour and material below is a new value or object, so a change to one of them
        // shows in no other field.
        settingsManager.backGroundGradientTopColor = newColor();
        settingsManager.backGroundGradientBottomColor = newColor();
        settingsManager.customDisMaterial = new Material();
        settingsManager.customDisMaterialForPaintMode = new Material();
        settingsManager.customIcMaterial = new Material();
        settingsManager.customIcMaterialForPaintMode = new Material();
        settingsManager.customIc2Material = new Material();
        settingsManager.customIc2MaterialForPaintMode = new Material();
        settingsManager.customOrtaMaterial = new Material();
        settingsManager.customOrtaMaterialForPaintMode = new Material();

        uiManager = Add<UiManager>("Ui Manager");
        uiManager.bonusLevelCompletedPanel = Object("Bonus Level Completed Panel", null, false);
        // Left active; UiManager.NoAdsBuy hides it.
        uiManager.noAdsButton = Object("No Ads Button");
        marketManager = Add<MarketManager>("Market Manager");
        // Two road materials, so the saved road id that MarketManager indexes them with must be 0
        // or 1; with nothing saved it is 0.
        marketManager.roadMaterials = many(2, () => new Material());
        paintBallMarketManager = Add<PaintBallMarketManager>("Paint Ball Market Manager");
        paintBallMarketManager.ballSkinUnlockedPanel = Object("Ball Skin Unlocked Panel", null, false);
        // Left empty, so PaintBallMarketManager.getExactIndexForThis returns the thrown ball's own
        // number as the skin index.
        paintBallMarketManager.selectedBallSkins = new List<int>();

        perfectManager = Add<PerfectManager>("Perfect Manager");
        perfectManager.frozenParticleSystem = Add<ParticleSystem>("Frozen Particle", null, false);
        // Made with a RectTransform, since the next two lines set its position and read that
        // component to set its rect.
        perfectManager.nearMissButton = new GameObject("Perfect Button", typeof(RectTransform));
        perfectManager.nearMissButton.transform.position = perfectButtonPosition;
        perfectManager.nearMissButton.GetComponent<RectTransform>().rect = new Rect(-100, -100, 200, 200);
        perfectManager.perfectRoad = Object("Perfect Road").transform;
        // Four droppers, twice ObstaclesPerRing, each on its own object that gets a Rigidbody
        // first and then a PerfectModeGravityDropper.
        perfectManager.gravityDroppers = many(ObstaclesPerRing * 2, () => Add<Rigidbody>("Gravity Dropper").gameObject.AddComponent<PerfectModeGravityDropper>());

        ballPool = Add<BallPool>("Ball Pool");
        // Each pool gets ten inactive balls: BallPool.getABall hands out the first inactive one,
        // and BallsInFlight counts the active ones.
        ballPool.balls = many(BallsPerPool, () => newBall("Ball"));
        paintBallPool = Add<PaintBallPool>("Paint Ball Pool");
        paintBallPool.balls = many(BallsPerPool, () => newBall("Paint Ball"));

        dragToStart = Add<DragToStart>("Start Area");
        rateUsManager = Add<RateUsManager>("Rate Us Manager");
        rateUsManager.androidPopUp = Object("Rate Us Popup", null, false);
        purchaser = Add<Purchaser>("Purchaser");
        // No field keeps the ad manager; it is reached through AdManager.instance once its Awake
        // has set that.
        Add<AdManager>("Ad Manager");
        roadControl = Add<RoadControlForControl>("Road Control");
        // One road sequence, with one road for levels and two for endless play.
        roadControl.roadsSequences = new List<RoadSequences> { new RoadSequences { roadsForLevels = many(1, () => Object("Level Road")), roadsForEndless = many(2, () => Object("Endless Road")) } };
        magicCharge = Add<MagicCharge>("Magic Charge");
        // Reflection fills every public instance field that MagicCharge itself declares with a new
        // particle system, named after the field and parented under magicCharge. Each such field
        // must accept a ParticleSystem, or SetValue throws.
        foreach (FieldInfo field in typeof(MagicCharge).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            field.SetValue(magicCharge, Add<ParticleSystem>(field.Name, magicCharge.transform));

        // The game manager comes last, so that the objects it prepares the level with have started.
        gameManager = Add<GameManager>("Game Manager");
        gameManager.levelCompletedPanel = Object("Level Completed Panel", null, false);
        gameManager.ballColor = newColor();
        gameManager.blockControllers = new List<BlockController>();
        // newBlock reads gameManager.spaceBetweenStages, so the blocks can only be made after the
        // game manager has been added.
        for (int i = 0; i < BlockCount; i++)
            gameManager.blockControllers.Add(newBlock(i));
        // Both listed panels start hidden, so isAnyPanelActive is false until a level or bonus
        // level completes; the list is set here because levelCompletedPanel only exists from this
        // point on.
        uiManager.panels = new List<GameObject> { gameManager.levelCompletedPanel, uiManager.bonusLevelCompletedPanel };
    }

    void buildThemes()
    {
        ColorManager c = colorManager;
        c.backgroundMaterial = new Material();
        c.midCyclinder = Add<MeshRenderer>("Mid Cylinder").transform;
        // The same list is kept in the Scene's public field and handed to ColorManager's private
        // field below, so both refer to one list.
        miniMididCyclinders = many(2, () => Add<MeshRenderer>("Mini Mid Cylinder"));
        // A serialized private field, which Unity fills from the scene.
        typeof(ColorManager).GetField("miniMididCyclinders", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, miniMididCyclinders);
        // Two normal level themes, each with its own background and its own paint background.
        c.normalLevelThemeMetaList = many(2, () => new NormalLevelThemeMeta { backgroundMeta = newBackground(), paintBackgroundMeta = newBackground(), roadMaterial = new Material(), ic1Material = new Material(), ic2Material = new Material(), paintIc1Material = new Material(), paintIc2Material = new Material() });
        // One map theme with three ball colours; the bonus theme on the next line has two.
        c.mapLevelThemeMetaList = many(1, () => new MapLevelThemeMeta { backgroundMeta = newBackground(), roadMaterial = new Material(), ballColorList = many(3, newColor), levelTexture = new Texture { name = "Map Level" } });
        c.bonusLevelThemeMetaList = many(1, () => new BonusLevelThemeMeta { backgroundMeta = newBackground(), roadMaterial = new Material(), ballColorList = many(2, newColor), bonusLevelTexture = new Texture { name = "Bonus Level" }, grayScaleTexture = new Texture { name = "Bonus Level Grey" } });
        c.ciftEngelArka = new Material();
        c.ciftEngelOn = new Material();
        c.environmentGameObject = Object("Environment");
        c.curvyRoadMaterial = new Material();
        c.yanYuzeyMaterial = new Material();
        // Three world parents under the environment object, one for each of the three world
        // themes, whose worldParentIndex values are 0, 1 and 2; the special world theme reuses
        // index 0.
        c.worldParentObjects = many(3, () => Object("World", c.environmentGameObject.transform));
        c.worldThemeList = Enumerable.Range(0, 3).Select(newWorldTheme).ToList();
        c.specialWorldTheme = newWorldTheme(0);
        c.specialWorldGo = Object("Special World", c.environmentGameObject.transform);
        // Two grey-scale versions, each with its own A and B colour sets, next to five paint
        // materials.
        c._paintStartGrayScaleVersions = many(2, () => new PaintStartGrayScaleVersion { colorsForMatA = newGrayScaleColors(), colorsForMatB = newGrayScaleColors() });
        c.paintMaterialsForGrayScaleTests = many(5, () => new Material());
        c.normalLevelRainbow = new Material();
        c.mapliLevelRainbow = new Material();
        c.rainbowTexture2 = new Texture { name = "Rainbow 2" };
        c.rainbowTexture3 = new Texture { name = "Rainbow 3" };
        c.paintBallMaterialList = many(3, () => new Material());
        c.oldBonusTextures = many(2, () => new Texture { name = "Old Bonus" });
    }

    /// <summary>
    /// Each world theme gets two ordinary level themes and one each for gradient and bonus levels,
    /// every one with new colours and a new background.
    /// </summary>
    WorldTheme newWorldTheme(int worldParentIndex) => new WorldTheme
    {
        worldParentIndex = worldParentIndex,
        curvyRoadTexture = new Texture { name = "Curvy Road" },
        yanYuzeyTexture = new Texture { name = "Side Surface" },
        propMaterials = many(3, () => new Material()),
        worldLevelThemeList = many(2, newLevelTheme),
        worldLevelThemeListForGradient = many(1, newLevelTheme),
        worldLevelThemeListForBonus = many(1, newLevelTheme)
    };

    WorldLevelTheme newLevelTheme() => new WorldLevelTheme
    {
        curvyRoadColor = newColor(),
        curvyRoad2Color = newColor(),
        yanYuzeyColor = newColor(),
        yanYuzey2Color = newColor(),
        propThemeList = many(2, () => new PropTheme { propColor = newColor() }),
        backgroundMeta = newBackground()
    };

    /// <summary>
    /// Every background uses the same line heights, 0.8 over 0.2; only the gradient colours differ.
    /// </summary>
    BackgroundMeta newBackground() => new BackgroundMeta { topLineY = 0.8f, bottomLineY = 0.2f, gradientTopColor = newColor(), gradientBottomColor = newColor() };

    GrayScaleColors newGrayScaleColors() => new GrayScaleColors { colorOpacity = newColor(), colorRimColorOpacity = newColor() };

    /// <summary>Every colour of the scene differs from the others.</summary>
    Color newColor() => new Color(++madeColors / 256f, 0.5f, 0.5f);

    /// <summary>
    /// Balls start inactive and get a MeshRenderer, since Ball.setBallSkin sets the material of the
    /// renderer on the ball's own object.
    /// </summary>
    Ball newBall(string name)
    {
        Ball ball = Add<Ball>(name, null, false);
        ball.gameObject.AddComponent<MeshRenderer>();
        return ball;
    }

    /// <summary>A stage's block: its ring with two outer rings of obstacles, each of two slices. Only the first shows.</summary>
    BlockController newBlock(int stage)
    {
        // Only block 0 starts active; GameManager.doFanning activates the next block when the
        // player reaches it. With spaceBetweenStages at its default of 10, block 0 stands at z 6
        // and block 1 at z 16.
        BlockController block = Add<BlockController>("Block " + stage, null, stage == 0);
        block.transform.position = new Vector3(0, 0.5f, 6f + stage * gameManager.spaceBetweenStages);
        block.bonusCircle = block.gameObject.AddComponent<BonusCircle>();
        block.halka = Object("Halka", block.transform);
        // Both ring slots get a ring; the second, outerCircleType1, is the one
        // Values.CiftEngelActiveStatus puts in play, and the constructor clears that flag.
        block.outerCircle = newRing(block.halka.transform);
        block.outerCircleType1 = newRing(block.halka.transform);
        return block;
    }

    OuterCircle newRing(Transform halka)
    {
        OuterCircle ring = Add<OuterCircle>("Outer Circle", halka);
        for (int i = 0; i < ObstaclesPerRing; i++)
        {
            TimeFillForOuterObstacles obstacle = Add<TimeFillForOuterObstacles>("Obstacle", ring.transform);
            // Each obstacle gets its own material, because TimeFillForOuterObstacles writes its
            // fill into its renderer's material; a shared material would carry whichever obstacle
            // wrote last.
            obstacle.gameObject.AddComponent<MeshRenderer>().material = new Material();
            // Obstacles are spread by 180 / ObstaclesPerRing degrees about z, so with two they
            // stand at 0 and 90.
            obstacle.transform.localEulerAngles = new Vector3(0, 0, i * 180f / ObstaclesPerRing);
            // Two slices per obstacle, at local x 0 and 0.2, one unit out along y.
            for (int j = 0; j < 2; j++)
                Add<DroppingObstacleSlice>("Slice", obstacle.transform).transform.localPosition = new Vector3(j * 0.2f, 1f, 0);
        }
        return ring;
    }

    /// <summary>
    /// Objects are active unless the caller asks otherwise; callers pass false for panels, pooled
    /// balls and every block but the first.
    /// </summary>
    static GameObject Object(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Shorthand for a new object with one component of type T, returned so its fields can be set.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Object(name, parent, active).AddComponent<T>();

    /// <summary>
    /// make runs once per item, so each element is a distinct object; a count of 0 gives an empty
    /// list.
    /// </summary>
    static List<T> many<T>(int count, Func<T> make) => Enumerable.Range(0, count).Select(_ => make()).ToList();

    /// <summary>Plays frames for that long.</summary>
    public void Play(float seconds)
    {
        // Rounds to the nearest whole frame: 0.5 s gives 30.5 before truncation, so 30 frames;
        // 0.25 s gives 15; FrameTime gives 1; anything under half a frame plays none.
        for (int i = 0; i < (int)(seconds / FrameTime + 0.5f); i++)
            Host.Frame(FrameTime);
    }

    /// <summary>A touch on the start area, as the event system hands it on.</summary>
    public void TouchStartArea() => dragToStart.OnPointerDown(new PointerEventData());

    /// <summary>
    /// Presses the pointer at a screen point and keeps it down until Release, so any frames played
    /// in between see it held.
    /// </summary>
    public void Hold(Vector3 at) => Host.SetPointer(true, at);

    /// <summary>
    /// Lifts the pointer where it already is, so letting go does not move it.
    /// </summary>
    public void Release() => Host.SetPointer(false, Input.mousePosition);

    /// <summary>A tap on the perfect button: the touch, then the click that the button sends when it is let go.</summary>
    public void TapPerfectButton()
    {
        // The press and the release each get one frame before the click arrives, in the order a
        // button sees them; the click is then called directly, as the button would send it.
        Hold(perfectButtonPosition);
        Play(FrameTime);
        Release();
        Play(FrameTime);
        perfectManager.perfectButtonClicked();
    }

    /// <summary>
    /// Counts the active balls of both pools by activeSelf, so a ball counts while its own object
    /// is active.
    /// </summary>
    public int BallsInFlight => ballPool.balls.Concat(paintBallPool.balls).Count(b => b.gameObject.activeSelf);

    /// <summary>
    /// One line of game state, which Program prints after each step.
    /// </summary>
    public string Status => $"state {gameManager.gameState}, balls in flight {BallsInFlight}, remaining balls {player.remainingBallCount}, stage {gameManager.currentStage}, level {gameManager.LEVEL}";
}

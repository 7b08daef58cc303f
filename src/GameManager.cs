using System.Collections.Generic;
using UnityEngine;

public enum GameState
{
    READY_FOR_SHOOT,
    INGAME
}

public enum GameMode
{
    NORMAL,
    SPECIAL_MODE
}

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static bool PaintMode;
    public static bool EnvironmentModeActive;

    public GameState gameState;
    public GameMode gameMode;
    [HideInInspector]
    public int LEVEL;
    [HideInInspector]
    public int currentStage;
    public float spaceBetweenStages = 10f;
    public int bonusMultiplier = 1;
    /// <summary>
    /// One block a stage, in the order the player reaches them.
    /// </summary>
    public List<BlockController> blockControllers;
    public GameObject levelCompletedPanel;

    /// <summary>
    /// Every bonusLevelFrequency-th level is a bonus level; every mapLevelFrequency-th other level
    /// is a map level.
    /// </summary>
    public int bonusLevelFrequency = 5;
    public int mapLevelFrequency = 3;
    public Color ballColor;

    void Awake()
    {
        instance = this;
        LEVEL = PlayerPrefs.GetInt("LEVEL", 1);
    }

    void Start()
    {
        ColorManager.instance.resetBallColorIndexes();
        ColorManager.instance.arrangeEnvironmentForLevel();
        ColorManager.instance.arrangeBackgroundForLevel();
        ColorManager.instance.changeRoadForLevel();
        currentStage = 0;
        Player.instance.setPositionToBase();
        Player.instance.resetData();
        gameState = GameState.READY_FOR_SHOOT;
    }

    void Update()
    {
        Player.instance.MyUpdate();
    }

    public void startGame()
    {
        gameState = GameState.INGAME;
    }

    public BlockController getCurrentBlockController()
    {
        return currentStage < blockControllers.Count ? blockControllers[currentStage] : null;
    }

    public bool isInBonusMode()
    {
        return LEVEL % bonusLevelFrequency == 0;
    }

    public bool isInMapMode()
    {
        return !isInBonusMode() && LEVEL % mapLevelFrequency == 0;
    }

    public int getBonusExactIndex()
    {
        return LEVEL / bonusLevelFrequency - 1;
    }

    public int getInMapModeExactIndex()
    {
        return LEVEL / mapLevelFrequency - 1;
    }

    public int getNormalLevelExactIndex()
    {
        return LEVEL - 1;
    }

    public Color getBallColor()
    {
        // A map level peeks at the colour of the next ball; other levels have one colour.
        if (isInMapMode())
        {
            return ColorManager.instance.getBallColorForMapLevel(true);
        }
        return ballColor;
    }

    /// <summary>
    /// The player has reached the next stage: its block comes into play.
    /// </summary>
    public void doFanning()
    {
        currentStage++;
        if (getCurrentBlockController() != null)
        {
            getCurrentBlockController().gameObject.SetActive(true);
        }
    }

    public void showLevelCompleted()
    {
        LEVEL++;
        PlayerPrefs.SetInt("LEVEL", LEVEL);
        levelCompletedPanel.SetActive(true);
    }

    public void bonusLevelCompleted(int diamonds)
    {
        PlayerPrefs.SetInt("DIAMOND", PlayerPrefs.GetInt("DIAMOND", 0) + diamonds);
        UiManager.instance.showBonusLevelCompleted();
    }
}

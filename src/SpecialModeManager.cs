/*
 * Tracks progress through special levels. The index of the last completed one is loaded from
 * PlayerPrefs at Awake and picks that level's stage ball count from startBallCountList. Completing
 * a level increments and saves the index and shows the completed panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialModeManager : MonoBehaviour
{
    public static SpecialModeManager instance;
    [HideInInspector]
    public int LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX;
    /// <summary>
    /// The balls each stage of a special level starts with, one entry a level; 0 is no limit.
    /// </summary>
    public List<int> startBallCountList;
    public Text remainingBallCountText;
    public GameObject specialModeCompletedPanel;
    public List<GameObject> panels;

    void Awake()
    {
        instance = this;
        LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX = PlayerPrefs.GetInt("LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX", 0);
    }

    public int getCurrentStageStartBallCount()
    {
        // Wraps round the list: with 3 entries and index 4 it reads entry 1; an empty list makes
        // the modulo divide by zero and throw.
        return startBallCountList[LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX % startBallCountList.Count];
    }

    public bool isThereABallLimit()
    {
        return getCurrentStageStartBallCount() > 0;
    }

    public void updateRemainingBallCount(int count)
    {
        remainingBallCountText.text = count.ToString();
    }

    public bool isAnyUIOpen()
    {
        // Checks activeInHierarchy, so a panel under an inactive parent counts as closed.
        return panels.Exists(p => p.activeInHierarchy);
    }

    public void specialModeCompleted()
    {
        LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX++;
        PlayerPrefs.SetInt("LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX", LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX);
        specialModeCompletedPanel.SetActive(true);
    }
}

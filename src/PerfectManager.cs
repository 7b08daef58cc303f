/*
 * Runs one perfect mode at a time, picked from a fixed list by perfectModeIndex. A click on the
 * perfect button hides it and starts that mode. A mode ends in two steps: stopPerfect, which
 * perfectModeStopThread can schedule, and then perfectFinished, which runs afterStopPerfect,
 * clears the running mode and shows the button again. While a mode runs, it decides whether the
 * player may shoot. The gravity effect drops a block's obstacle slices and finishes the mode
 * itself after gravityDropTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerfectManager : MonoBehaviour
{
    public static PerfectManager instance;
    public ParticleSystem frozenParticleSystem;
    /// <summary>
    /// The perfect button; a touch on it fires no ball.
    /// </summary>
    public GameObject nearMissButton;
    public Transform perfectRoad;
    public List<PerfectModeGravityDropper> gravityDroppers;
    /// <summary>
    /// The mode the button starts: 0 fast shooting, 1 freeze, 2 destroy obstacle.
    /// </summary>
    public int perfectModeIndex;
    public float gravityDropTime = 1f;
    [HideInInspector]
    public bool isShooting;

    List<IPerfectMode> perfectModes;
    IPerfectMode runningMode;

    void Awake()
    {
        instance = this;
        // List order fixes the meaning of perfectModeIndex (0, 1, 2); any other index throws when
        // the button is clicked.
        perfectModes = new List<IPerfectMode> { new FastShootingPerfectMode(), new FreezePerfectMode(), new DestroyObstacleMode() };
    }

    /// <summary>
    /// The perfect button's click handler.
    /// </summary>
    public void perfectButtonClicked()
    {
        // While a mode is running, further clicks do nothing.
        if (!isPerfectButtonClickable())
        {
            return;
        }
        nearMissButton.SetActive(false);
        runningMode = perfectModes[perfectModeIndex];
        runningMode.doPerfect();
    }

    public bool isPerfectButtonClickable()
    {
        // activeInHierarchy is also false when a parent of the button is inactive.
        return nearMissButton.activeInHierarchy && runningMode == null;
    }

    public void perfectModeStopThread(float seconds)
    {
        // Invoke finds the method by its name, so this string must match the private method below.
        Invoke("stopPerfect", seconds);
    }

    void stopPerfect()
    {
        runningMode.stopPerfect();
    }

    public void perfectFinished()
    {
        // Needs a running mode; a second call before another click would dereference null.
        runningMode.afterStopPerfect();
        runningMode = null;
        nearMissButton.SetActive(true);
    }

    public void perfectFinishedDelayly(float seconds)
    {
        Invoke("perfectFinished", seconds);
    }

    public bool canPlayerShoot()
    {
        // With no mode running, shooting is always allowed.
        return runningMode == null || runningMode.canPlayerShoot();
    }

    public bool mustDoShootingAnimationInPerfectMode()
    {
        return runningMode is FastShootingPerfectMode;
    }

    public void ShootStarted()
    {
        isShooting = true;
    }

    public void ShootFinished()
    {
        isShooting = false;
    }

    public void updatePerfectRoadPosition()
    {
        perfectRoad.position = new Vector3(perfectRoad.position.x, perfectRoad.position.y, Player.instance.transform.position.z);
    }

    /// <summary>
    /// The slices of the block's obstacles, one group an obstacle of its rings in play.
    /// </summary>
    public List<List<DroppingObstacleSlice>> getGroupListForBlockController(BlockController bc)
    {
        List<OuterCircle> rings = new List<OuterCircle> { bc.outerCircle };
        // With the switch off, only outerCircle's obstacles are grouped.
        if (Values.CiftEngelActiveStatus)
        {
            rings.Add(bc.outerCircleType1);
        }
        List<List<DroppingObstacleSlice>> groups = new List<List<DroppingObstacleSlice>>();
        foreach (OuterCircle ring in rings)
        {
            foreach (Transform obstacle in ring.transform)
            {
                // Each direct child of a ring is one group, with all slices beneath it, so two
                // rings of 4 obstacles give 8 groups.
                groups.Add(new List<DroppingObstacleSlice>(obstacle.GetComponentsInChildren<DroppingObstacleSlice>()));
            }
        }
        return groups;
    }

    /// <summary>
    /// Each group drops with a dropper of its own; after gravityDropTime the slices go back and the
    /// mode finishes.
    /// </summary>
    public void doGravityEffect(Vector3 position, List<List<DroppingObstacleSlice>> groups)
    {
        // Groups past the number of droppers stay put: 8 groups and 6 droppers leave the last 2.
        for (int i = 0; i < groups.Count && i < gravityDroppers.Count; i++)
        {
            gravityDroppers[i].startDropping(position, groups[i]);
        }
        Invoke("releaseGravityDroppers", gravityDropTime);
    }

    void releaseGravityDroppers()
    {
        foreach (PerfectModeGravityDropper dropper in gravityDroppers)
        {
            dropper.releaseChildren();
        }
        perfectFinished();
    }
}

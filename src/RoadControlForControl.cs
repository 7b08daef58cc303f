/*
 * Holds road object lists per sequence. Unless developmentMode is set, it hides every endless-mode
 * road when the scene starts and leaves level roads untouched.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable, so each sequence's two road lists can be filled in the Inspector.
/// </summary>
[System.Serializable]
public class RoadSequences
{
    public List<GameObject> roadsForLevels;
    public List<GameObject> roadsForEndless;
    public RoadSequences()
    {
    }
}

public class RoadControlForControl : MonoBehaviour
{
    public List<RoadSequences> roadsSequences;
    public bool developmentMode;
    void Start()
    {
        if (!developmentMode)
        {
            for (int i = 0; i < roadsSequences.Count; i++)
            {
                for (int j = 0; j < roadsSequences[i].roadsForEndless.Count; j++)
                {
                    roadsSequences[i].roadsForEndless[j].gameObject.SetActive(false);
                }
            }
        }
    }
}

/*
 * Serializable data describing a level as a list of stage entries, each holding a StageType, an
 * index, and two clockwise flags, each flag paired with a MovementType.
 */
using System.Collections.Generic;
using UnityEngine;

#region Define

[System.Serializable]
public class LevelIdentifier
{
    public List<StageIdentifier> stageIdentifierList;
}

[System.Serializable]
public class StageIdentifier
{
    public StageType stageType;
    public int stageIndex;
    public bool isOuterCircleCW;
    public MovementType outerCircleMovementType;
    public bool isOuterCircle2CW;
    public MovementType outerCircle2MovementType;

    /// <summary>
    /// Copies each argument into the field of the same name. No parameterless constructor is
    /// declared, so code creating entries must pass all six values.
    /// </summary>
    public StageIdentifier(StageType stageType,
                            int stageIndex,
                            bool isOuterCircleCW,
                            MovementType outerCircleMovementType,
                            bool isOuterCircle2CW,
                            MovementType outerCircle2MovementType)
    {
        this.stageType = stageType;
        this.stageIndex = stageIndex;
        this.isOuterCircleCW = isOuterCircleCW;
        this.outerCircleMovementType = outerCircleMovementType;
        this.isOuterCircle2CW = isOuterCircle2CW;
        this.outerCircle2MovementType = outerCircle2MovementType;
    }
}


public enum StageType
{
    EASY,
    MEDIUM,
    HARD,
    EXPERT
}

/// <summary>
/// NORMAL is the only member and, being 0, is also the default value of both movement fields.
/// </summary>
public enum MovementType
{
    NORMAL
}

#endregion

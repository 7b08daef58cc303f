using UnityEngine;

/// <summary>
/// The ring of a bonus level's stage, which counts the diamonds destroyed on it.
/// </summary>
public class BonusCircle : MonoBehaviour
{
    [HideInInspector]
    public int destroyedDiamondCount;
}

using UnityEngine;

/// <summary>
/// One stage's block: its ring (halka) with the outer rings of obstacles.
/// </summary>
public class BlockController : MonoBehaviour
{
    public GameObject halka;
    public OuterCircle outerCircle;
    public OuterCircle outerCircleType1;
    public BonusCircle bonusCircle;
}

/// <summary>
/// The pool of paint balls; it counts the balls it hands out, which pick their skins in turn.
/// </summary>
public class PaintBallPool : BallPool
{
    public static new PaintBallPool instance;
    [UnityEngine.HideInInspector]
    public int thrownBallCount;

    protected override void Awake()
    {
        instance = this;
    }

    public override Ball getABall()
    {
        thrownBallCount++;
        return base.getABall();
    }
}

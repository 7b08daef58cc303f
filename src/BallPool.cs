using System.Collections.Generic;
using UnityEngine;

public class BallPool : MonoBehaviour
{
    public static BallPool instance;
    public List<Ball> balls;

    protected virtual void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An inactive ball of the pool, or the first one when all are out.
    /// </summary>
    public virtual Ball getABall()
    {
        return balls.Find(b => !b.gameObject.activeSelf) ?? balls[0];
    }

    public void deActiveAllBalls()
    {
        foreach (Ball b in balls)
        {
            b.gameObject.SetActive(false);
        }
    }
}

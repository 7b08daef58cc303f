using System.Collections.Generic;
using UnityEngine;

public class PaintBallMarketManager : MonoBehaviour
{
    public static PaintBallMarketManager instance;
    public GameObject ballSkinUnlockedPanel;
    /// <summary>
    /// Indexes of the ball skins the player selected, in the order they take turns.
    /// </summary>
    public List<int> selectedBallSkins;

    void Awake()
    {
        instance = this;
    }

    public bool isThereAnySelectedBall()
    {
        return selectedBallSkins.Count > 0;
    }

    /// <summary>
    /// The skin of the numberOfThrownBall-th ball: the selected skins take turns, and with none
    /// selected every ball has its own.
    /// </summary>
    public int getExactIndexForThis(int numberOfThrownBall)
    {
        if (!isThereAnySelectedBall())
        {
            return numberOfThrownBall;
        }
        return selectedBallSkins[numberOfThrownBall % selectedBallSkins.Count];
    }
}

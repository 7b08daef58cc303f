/*
 * Wrapping each inner Color list in a class lets Unity serialize nested lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BallColorGroup
{
    public List<BallColors> ballColorsList;
}

[System.Serializable]
public class BallColors
{
    public List<Color> colors;
}

using UnityEngine;

/// <summary>
/// Fills an obstacle over time, as the freeze mode shows: the fill goes to its material.
/// </summary>
public class TimeFillForOuterObstacles : MonoBehaviour
{
    float fill;
    float fillSpeed;

    public void StartFill(float seconds)
    {
        fill = 0;
        fillSpeed = 1 / seconds;
    }

    public void startDeFill(float seconds)
    {
        fill = 1;
        fillSpeed = -1 / seconds;
    }

    void Update()
    {
        if (fillSpeed == 0)
        {
            return;
        }
        fill += fillSpeed * Time.deltaTime;
        if (fill >= 1 || fill <= 0)
        {
            fill = fill >= 1 ? 1 : 0;
            fillSpeed = 0;
        }
        GetComponent<MeshRenderer>().material.SetFloat("_Fill", fill);
    }
}

using UnityEngine;

/// <summary>
/// A ring of obstacles that turns about z.
/// </summary>
public class OuterCircle : MonoBehaviour
{
    /// <summary>
    /// Degrees a second.
    /// </summary>
    public float rotationSpeed = 90f;
    public bool isCW = true;
    bool isRotating = true;

    void Update()
    {
        if (isRotating)
        {
            transform.localEulerAngles += new Vector3(0, 0, (isCW ? -1 : 1) * rotationSpeed * Time.deltaTime);
        }
    }

    public void StopRotation()
    {
        isRotating = false;
    }

    public void continueRotation()
    {
        isRotating = true;
    }
}

using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Balls fired one interval apart are spaced by the time between them times this speed.
    /// </summary>
    public float speed = 15f;

    void Update()
    {
        transform.position += new Vector3(0, 0, speed * Time.deltaTime);
    }

    public void setBallSkin()
    {
        GetComponent<MeshRenderer>().material = ColorManager.instance.getPaintBallMaterial(PaintBallPool.instance.thrownBallCount - 1);
    }
}

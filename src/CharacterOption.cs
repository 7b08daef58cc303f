/*
 * Switches the Animator on this character's own object to its idle, fire or fly state by name.
 */
using UnityEngine;

public class CharacterOption : MonoBehaviour
{
    public void PlayIdleAnim()
    {
        GetComponent<Animator>().Play("Idle");
    }

    public void PlayFireAnim()
    {
        GetComponent<Animator>().Play("Fire");
    }

    public void PlayFlyAnim()
    {
        GetComponent<Animator>().Play("Fly");
    }
}

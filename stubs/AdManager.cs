// Stand-in for the game's ad service (AdManager), which is not rebuilt: it shows no ads and only
// keeps whether they are on.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public bool adsEnabled = true;

    void Awake()
    {
        instance = this;
    }

    public void NoAdsBuy()
    {
        adsEnabled = false;
    }
}

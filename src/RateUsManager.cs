/*
 * Counts app launches and, once per session, shows a rating popup until a lasting answer is
 * stored. The first showRateUs call in a session opens the popup if HAS_RATED is still 0.
 * rateUsClicked then closes it and records the choice.
 */
using UnityEngine;

public class RateUsManager : MonoBehaviour
{
    public GameObject androidPopUp;
    int GAME_OPEN_COUNT;
    int gameOverCount;
    public bool isInShow;
    public static RateUsManager instance;
    string androidUrl = string.Empty;

    void Awake()
    {
        instance = this;
        // The store page address is built from the app's own identifier.
        androidUrl = "https://play.google.com/store/apps/details?id=" + Application.identifier;
    }

    void Start()
    {
        gameOverCount = 0;
        GAME_OPEN_COUNT = PlayerPrefs.GetInt("GAME_OPEN_COUNT", 0);
        GAME_OPEN_COUNT += 1;
        PlayerPrefs.SetInt("GAME_OPEN_COUNT", GAME_OPEN_COUNT);
    }

    public void showRateUs()
    {
        gameOverCount += 1;
        // Only the first call of a session can open the popup, and only while no answer is stored.
        if (gameOverCount == 1 && PlayerPrefs.GetInt("HAS_RATED", 0) == 0)
        {
            isInShow = true;
            androidPopUp.SetActive(true);
        }
    }
    public void rateUsClicked(int result)
    {
        androidPopUp.SetActive(false);
        isInShow = false;
        
        // -1 and 1 are stored, so the popup never returns. 0 stores nothing, so a later session
        // can ask again. 1 also opens the store page.
        switch (result)
        {
            case -1:
                PlayerPrefs.SetInt("HAS_RATED", -1);
                break;
            case 0:
                break;
            case 1:
                PlayerPrefs.SetInt("HAS_RATED", 1);
                if (!string.IsNullOrEmpty(androidUrl))
                    Application.OpenURL(androidUrl);
                break;
        }
    }
}

/*
 * Sets itself as instance at Awake. It shows the bonus-level panel, hides the no-ads button on
 * purchase, and reports whether any listed panel is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiManager : MonoBehaviour
{
    public static UiManager instance;
    public GameObject bonusLevelCompletedPanel;
    public GameObject noAdsButton;
    /// <summary>
    /// While one of these shows, the player does not shoot.
    /// </summary>
    public List<GameObject> panels;

    void Awake()
    {
        instance = this;
    }

    public void showBonusLevelCompleted()
    {
        bonusLevelCompletedPanel.SetActive(true);
    }

    public bool isAnyPanelActive()
    {
        // Uses activeInHierarchy, so a panel under an inactive parent counts as hidden.
        return panels.Exists(p => p.activeInHierarchy);
    }

    public void NoAdsBuy()
    {
        noAdsButton.SetActive(false);
    }
}

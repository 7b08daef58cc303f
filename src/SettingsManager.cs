/*
 * Holds the settings panel's toggles, camera distance and custom background and theme materials as
 * plain fields, and sets itself as the static instance at Awake; it reads and applies nothing
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's settings panel. It may be absent from a scene: its callers check instance.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public static SettingsManager instance;

    public Canvas settingsCanvas;
    public Toggle toggleForDisplayChar;
    public Toggle toggleForShowBallInsteadOfChar;
    public Toggle toggleForDisplayRoad;
    public float cameraPlayerZDistance;

    public bool isUsingCustomBg;
    public Color backGroundGradientTopColor;
    public Color backGroundGradientBottomColor;

    public bool isUsingCustomTheme;
    /// <summary>
    /// Each custom material comes in a pair, the second for paint mode.
    /// </summary>
    public Material customDisMaterial;
    public Material customDisMaterialForPaintMode;
    public Material customIcMaterial;
    public Material customIcMaterialForPaintMode;
    public Material customIc2Material;
    public Material customIc2MaterialForPaintMode;
    public Material customOrtaMaterial;
    public Material customOrtaMaterialForPaintMode;

    void Awake()
    {
        // Until this runs, instance is null, which is the case its callers test for.
        instance = this;
    }
}

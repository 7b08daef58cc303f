/*
 * Plain serializable data records that ColorManager's themes are built from. They include a
 * background gradient with two line heights, per-kind level theme records that each carry a
 * BackgroundMeta and a road material, and world themes holding lists of WorldLevelTheme. The
 * grey-scale colour pairs for paint materials are here too. None of them has behaviour; nested
 * records are held by reference, as class fields.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ColorManager's theme data, set in the editor. Serializable lets Unity show and save them.
/// </summary>
[System.Serializable]
public class BackgroundMeta
{
    public float topLineY;
    public float bottomLineY;
    public Color gradientTopColor;
    public Color gradientBottomColor;
}

[System.Serializable]
public class NormalLevelThemeMeta
{
    public BackgroundMeta backgroundMeta;
    public BackgroundMeta paintBackgroundMeta;
    public Material roadMaterial;
    public Material ic1Material;
    public Material ic2Material;
    public Material paintIc1Material;
    public Material paintIc2Material;
}

[System.Serializable]
public class MapLevelThemeMeta
{
    public BackgroundMeta backgroundMeta;
    public Material roadMaterial;
    public List<Color> ballColorList;
    public Texture levelTexture;
}

[System.Serializable]
public class BonusLevelThemeMeta
{
    public BackgroundMeta backgroundMeta;
    public Material roadMaterial;
    public List<Color> ballColorList;
    public Texture bonusLevelTexture;
    public Texture grayScaleTexture;
}

[System.Serializable]
public class WorldTheme
{
    /// <summary>
    /// Scene gives its three world themes 0, 1 and 2, one for each of its three world parent
    /// objects.
    /// </summary>
    public int worldParentIndex;
    public Texture curvyRoadTexture;
    public Texture yanYuzeyTexture;
    public List<Material> propMaterials;
    public List<WorldLevelTheme> worldLevelThemeList;
    /// <summary>
    /// The same record type serves ordinary, gradient and bonus levels, each kind in its own list.
    /// </summary>
    public List<WorldLevelTheme> worldLevelThemeListForGradient;
    public List<WorldLevelTheme> worldLevelThemeListForBonus;
}

[System.Serializable]
public class WorldLevelTheme
{
    public Color curvyRoadColor;
    public Color curvyRoad2Color;
    public Color yanYuzeyColor;
    public Color yanYuzey2Color;
    public List<PropTheme> propThemeList;
    public BackgroundMeta backgroundMeta;
}

[System.Serializable]
public class PropTheme
{
    public Color propColor;
}

/// <summary>
/// The grey-scale colours of the paint materials: A for even indexes, B for odd ones.
/// </summary>
[System.Serializable]
public class PaintStartGrayScaleVersion
{
    /// <summary>
    /// Scene builds two of these, each with its own A and B colour sets.
    /// </summary>
    public GrayScaleColors colorsForMatA;
    public GrayScaleColors colorsForMatB;
}

[System.Serializable]
public class GrayScaleColors
{
    public Color colorOpacity;
    public Color colorRimColorOpacity;
}

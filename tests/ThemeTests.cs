/*
 * Checks how ColorManager dresses a scene for the current level and mode: world themes,
 * backgrounds, ball colours, road, obstacle and texture choices, and grey-scale paint colours.
 * Each test starts a scene through the level helper or RoundTests.Started. It then changes
 * gameManager.LEVEL, gameMode, static flags on GameManager and FirebaseController, or
 * settingsManager fields. Next it calls an arrange method or a getter and compares the result,
 * mostly by reference, with entries of ColorManager's theme lists. In these tests, levels 3 and 6
 * read the map lists, 5 and 10 the bonus lists, and 1 and 2 the normal list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ThemeTests
{
    /// <summary>The example's scene at that level, started: the game manager has prepared it.</summary>
    static Scene level(int level, bool environment = false)
    {
        // The action sets the LEVEL preference and the environment flag before the scene starts;
        // the environment stays off unless a test asks for it.
        return RoundTests.Started(false, s =>
        {
            PlayerPrefs.SetInt("LEVEL", level);
            GameManager.EnvironmentModeActive = environment;
        });
    }

    /// <summary>
    /// Each world theme has its own curvy road texture, so this reference shows which theme was
    /// applied last.
    /// </summary>
    static Texture curvyRoadTexture(ColorManager c) => c.curvyRoadMaterial.GetTexture("_TextureSample0");

    [Fact]
    public void TheEnvironmentOfALevelTakesItsWorldTheme()
    {
        // Level 1 with the environment on uses world theme 0 and its first level theme, activates
        // only the first of three world parents and turns fog on.
        Scene scene = level(1, true);
        ColorManager c = scene.colorManager;
        WorldTheme theme = c.worldThemeList[0];
        Assert.True(c.environmentGameObject.activeSelf);
        Assert.True(RenderSettings.fog);
        Assert.Same(theme.curvyRoadTexture, curvyRoadTexture(c));
        Assert.Same(theme.yanYuzeyTexture, c.yanYuzeyMaterial.GetTexture("_TextureSample0"));
        Assert.Equal(theme.worldLevelThemeList[0].curvyRoad2Color, c.curvyRoadMaterial.GetColor("_Color1"));
        Assert.Equal(theme.worldLevelThemeList[0].yanYuzeyColor, c.yanYuzeyMaterial.GetColor("_Color0"));
        Assert.Equal(new[] { true, false, false }, c.worldParentObjects.Select(o => o.activeSelf));
        Assert.False(c.specialWorldGo.activeSelf);

        // Special mode switches to the special world and hides every world parent; a last
        // completed index of 3 selects the special world's level theme 1.
        scene.gameManager.gameMode = GameMode.SPECIAL_MODE;
        scene.specialModeManager.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX = 3;
        c.arrangeEnvironmentForLevel();
        Assert.True(c.specialWorldGo.activeSelf);
        Assert.DoesNotContain(c.worldParentObjects, o => o.activeSelf);
        Assert.Same(c.specialWorldTheme.curvyRoadTexture, curvyRoadTexture(c));
        Assert.Equal(c.specialWorldTheme.worldLevelThemeList[1].curvyRoadColor, c.curvyRoadMaterial.GetColor("_Color0"));

        // Turning the environment off and arranging again hides the environment and clears fog.
        GameManager.EnvironmentModeActive = false;
        c.arrangeEnvironmentForLevel();
        Assert.False(c.environmentGameObject.activeSelf);
        Assert.False(RenderSettings.fog);
    }

    [Fact]
    public void WorldThemesGoByLevelTiersAndLevelThemesWrap()
    {
        Scene scene = level(1, true);
        ColorManager c = scene.colorManager;
        // Worked pairs: levels 4, 5, 9, 10 and 22 give world themes 0, 1, 1, 2 and 0. The tier
        // changes between 4 and 5 and between 9 and 10, and level 22 wraps back to theme 0.
        int[] levels = { 4, 5, 9, 10, 22 }, themes = { 0, 1, 1, 2, 0 };
        for (int i = 0; i < levels.Length; i++)
        {
            scene.gameManager.LEVEL = levels[i];
            c.arrangeEnvironmentForLevel();
            Assert.Same(c.worldThemeList[themes[i]].curvyRoadTexture, curvyRoadTexture(c));
        }
        // The loop ends at level 22, which lands on world 0's level theme 1.
        Assert.Equal(c.worldThemeList[0].worldLevelThemeList[1].curvyRoadColor, c.curvyRoadMaterial.GetColor("_Color0"));
        // Level 9 reads the theme's gradient list and level 10 its bonus list, so the kind of
        // level picks the list.
        scene.gameManager.LEVEL = 9;
        c.arrangeEnvironmentForLevel();
        Assert.Equal(c.worldThemeList[1].worldLevelThemeListForGradient[0].curvyRoadColor, c.curvyRoadMaterial.GetColor("_Color0"));
        scene.gameManager.LEVEL = 10;
        c.arrangeEnvironmentForLevel();
        Assert.Equal(c.worldThemeList[2].worldLevelThemeListForBonus[0].curvyRoadColor, c.curvyRoadMaterial.GetColor("_Color0"));
    }

    [Fact]
    public void TheSettingsPanelStepsThroughTheThemesInALoop()
    {
        ColorManager c = level(1, true).colorManager;
        // Each call advances one world theme from 0, wrapping after theme 2.
        foreach (int theme in new[] { 1, 2, 0 })
        {
            c.ChangeThemeForSettingsPanel();
            Assert.Same(c.worldThemeList[theme].curvyRoadTexture, curvyRoadTexture(c));
        }
    }

    [Fact]
    public void PropMaterialsTakeTheirOwnOrTheNearestLowerPropColour()
    {
        ColorManager c = level(1, true).colorManager;
        WorldTheme theme = c.worldThemeList[0];
        List<PropTheme> props = theme.worldLevelThemeList[0].propThemeList;
        // There are three prop materials; the third has no prop colour of its own and reuses prop
        // 1's.
        Assert.Equal(new[] { props[0].propColor, props[1].propColor, props[1].propColor }, theme.propMaterials.Select(m => m.GetColor("_Color0")));

        // With no props left, every prop material falls back to a fixed cream colour with zero
        // alpha.
        props.Clear();
        c.arrangeEnvironmentForLevel();
        Assert.All(theme.propMaterials, m => Assert.Equal(new Color(229.0f / 255, 227.0f / 255, 206.0f / 255, 0f), m.GetColor("_Color0")));
    }

    [Fact]
    public void BackgroundTakesModeThenEnvironmentThenSpecialMode()
    {
        Scene scene = level(2);
        ColorManager c = scene.colorManager;
        Material bg = c.backgroundMaterial;
        void expect(BackgroundMeta meta)
        {
            c.arrangeBackgroundForLevel();
            Assert.Equal(meta.gradientTopColor, bg.GetColor("_GradientTopColor"));
            Assert.Equal(meta.gradientBottomColor, bg.GetColor("_BelowBottomColor"));
        }
        expect(c.normalLevelThemeMetaList[1].backgroundMeta);
        Assert.Equal(0.8f, bg.GetFloat("_TopLine"));
        Assert.False(RenderSettings.fog);
        GameManager.PaintMode = true;
        // Paint mode switches to the paint background, and levels 3 and 5 then use the map and
        // bonus entries.
        expect(c.normalLevelThemeMetaList[1].paintBackgroundMeta);
        scene.gameManager.LEVEL = 3;
        expect(c.mapLevelThemeMetaList[0].backgroundMeta);
        scene.gameManager.LEVEL = 5;
        expect(c.bonusLevelThemeMetaList[0].backgroundMeta);

        // Environment mode overrides the level kind: level 5 takes world 1's bonus background, and
        // fog turns on with the gradient's bottom colour.
        GameManager.EnvironmentModeActive = true;
        BackgroundMeta environment = c.worldThemeList[1].worldLevelThemeListForBonus[0].backgroundMeta;
        expect(environment);
        Assert.True(RenderSettings.fog);
        Assert.Equal(environment.gradientBottomColor, RenderSettings.fogColor);

        // Special mode overrides the environment background.
        scene.gameManager.gameMode = GameMode.SPECIAL_MODE;
        expect(c.specialWorldTheme.worldLevelThemeList[0].backgroundMeta);

        // A custom background writes the settings' colours into different shader properties and
        // leaves fog off after it is cleared.
        scene.settingsManager.isUsingCustomBg = true;
        RenderSettings.fog = false;
        c.arrangeBackgroundForLevel();
        Assert.Equal(scene.settingsManager.backGroundGradientTopColor, bg.GetColor("_OverTopColor"));
        Assert.Equal(scene.settingsManager.backGroundGradientBottomColor, bg.GetColor("_GradientBottomColor"));
        Assert.False(RenderSettings.fog);
    }

    [Fact]
    public void MapAndBonusBallColoursStepWrapAndReset()
    {
        Scene scene = level(3);
        ColorManager c = scene.colorManager;
        List<Color> map = c.mapLevelThemeMetaList[0].ballColorList;
        // The game manager's ball colour is the first map colour, and a call with true also yields
        // map[0]. Plain calls then step through 0, 1 and 2 and wrap after the third.
        Assert.Equal(map[0], scene.gameManager.getBallColor());
        Assert.Equal(map[0], c.getBallColorForMapLevel(true));
        Assert.Equal(new[] { map[0], map[1], map[2], map[0] }, Enumerable.Range(0, 4).Select(_ => c.getBallColorForMapLevel()));

        scene.gameManager.LEVEL = 5;
        List<Color> bonus = c.bonusLevelThemeMetaList[0].ballColorList;
        // Bonus colours step independently and wrap after the second.
        Assert.Equal(new[] { bonus[0], bonus[1], bonus[0] }, Enumerable.Range(0, 3).Select(_ => c.getBallColorForBonusLevel()));

        // Resetting returns both indexes to their first colour.
        c.resetBallColorIndexes();
        Assert.Equal(map[0], c.getBallColorForMapLevel());
        Assert.Equal(bonus[0], c.getBallColorForBonusLevel());
    }

    [Fact]
    public void RoadsTakeTheMarketsRoadOrTheBonusRoadAndTheSettingsShowThem()
    {
        // Road id 1 picks the market's road material 1, and every mini cylinder shares the middle
        // cylinder's material.
        Scene scene = RoundTests.Started(false, s => PlayerPrefs.SetInt("LAST_SELECTED_ROAD_ID", 1));
        ColorManager c = scene.colorManager;
        MeshRenderer mid = c.midCyclinder.GetComponent<MeshRenderer>();
        Assert.Same(scene.marketManager.roadMaterials[1], mid.material);
        Assert.All(scene.miniMididCyclinders, r => Assert.Same(mid.material, r.material));

        // A bonus level uses its meta's road, and with the display toggle off the middle and mini
        // cylinders are hidden.
        scene.gameManager.LEVEL = 5;
        scene.settingsManager.toggleForDisplayRoad.isOn = false;
        c.changeRoadForLevel();
        Assert.Same(c.bonusLevelThemeMetaList[0].roadMaterial, mid.material);
        Assert.False(mid.gameObject.activeSelf);
        Assert.DoesNotContain(scene.miniMididCyclinders, r => r.gameObject.activeSelf);

        Material other = new Material();
        c.changeRoad(other);
        Assert.Same(other, scene.miniMididCyclinders[1].material);
        scene.gameManager.LEVEL = 3;
        Assert.Same(c.mapLevelThemeMetaList[0].roadMaterial, c.getOrtaMaterial());
        scene.gameManager.LEVEL = 2;
        Assert.Same(c.normalLevelThemeMetaList[1].roadMaterial, c.getOrtaMaterial());
        // A custom theme takes priority over the level's road material.
        scene.settingsManager.isUsingCustomTheme = true;
        Assert.Same(scene.settingsManager.customOrtaMaterial, c.getOrtaMaterial());
    }

    [Fact]
    public void ObstacleMaterialsTakeTheCustomThemeFirstThenTheModes()
    {
        Scene scene = level(2);
        ColorManager c = scene.colorManager;
        List<NormalLevelThemeMeta> normal = c.normalLevelThemeMetaList;
        // At normal level 2, the outer getters return the fixed double-obstacle materials and the
        // inner ones return normal theme 1's materials.
        Assert.Same(c.ciftEngelArka, c.getDisMaterial());
        Assert.Same(c.ciftEngelOn, c.getDisMaterialForCiftEngel());
        Assert.Same(normal[1].ic1Material, c.getIcMaterial());
        Assert.Same(normal[1].ic2Material, c.getImitatoric2Material());
        GameManager.PaintMode = true;
        Assert.Same(normal[1].paintIc1Material, c.getImitatoric1Material());
        // Special mode with index 2 reads normal theme 0's paint material.
        scene.gameManager.gameMode = GameMode.SPECIAL_MODE;
        scene.specialModeManager.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX = 2;
        Assert.Same(normal[0].paintIc2Material, c.getIc2Material());

        // Bonus level 5 gives null for these three getters while no custom theme is in use.
        scene.gameManager.LEVEL = 5;
        Assert.Null(c.getDisMaterial());
        Assert.Null(c.getDisMaterialForCiftEngel());
        Assert.Null(c.getIcMaterial());

        // A custom theme wins, choosing its paint-mode materials while paint mode is on.
        scene.settingsManager.isUsingCustomTheme = true;
        Assert.Same(scene.settingsManager.customDisMaterialForPaintMode, c.getDisMaterialForCiftEngel());
        Assert.Same(scene.settingsManager.customIcMaterialForPaintMode, c.getIcMaterial());
        GameManager.PaintMode = false;
        Assert.Same(scene.settingsManager.customDisMaterial, c.getDisMaterial());
        Assert.Same(scene.settingsManager.customIc2Material, c.getImitatoric2Material());
    }

    [Fact]
    public void TexturesFollowTheLevelTheRemoteFlagAndTheSettings()
    {
        Scene scene = level(10);
        ColorManager c = scene.colorManager;
        // Without the remote mandala flag, bonus level 10 uses old bonus texture 1; with the flag,
        // it uses the bonus meta's textures.
        Assert.Same(c.oldBonusTextures[1], c.getTextureOfBonusLevel());
        FirebaseController.UseMandalaTextures = true;
        Assert.Same(c.bonusLevelThemeMetaList[0].bonusLevelTexture, c.getTextureOfBonusLevel());
        Assert.Same(c.bonusLevelThemeMetaList[0].grayScaleTexture, c.getGrayTextureOfBonusLevel());
        scene.gameManager.LEVEL = 6;
        Assert.Same(c.mapLevelThemeMetaList[0].levelTexture, c.getTextureOfMapLevel());

        // The last setting applied wins: 2 sets rainbow texture 3 on both rainbow materials under
        // their differing property names, and 0 sets texture 2.
        c.updateGokkusagiTextureFromSettings(1);
        c.updateGokkusagiTextureFromSettings(2);
        Assert.Same(c.rainbowTexture3, c.normalLevelRainbow.GetTexture("_FillTexture"));
        Assert.Same(c.rainbowTexture3, c.mapliLevelRainbow.GetTexture("_FillTex"));
        c.updateGokkusagiTextureFromSettings(0);
        Assert.Same(c.rainbowTexture2, c.mapliLevelRainbow.GetTexture("_FillTex"));

        // Paint ball index 4 maps to list entry 1.
        Assert.Same(c.paintBallMaterialList[1], c.getPaintBallMaterial(4));
    }

    [Fact]
    public void GreyScaleColoursGoToMaterialPairsFromTheWrappedVersion()
    {
        Scene scene = level(1);
        ColorManager c = scene.colorManager;
        // Grey-scale colour id 3 selects version 1.
        FirebaseController.GrayScaleColorId = 3;
        PaintStartGrayScaleVersion version = c._paintStartGrayScaleVersions[1];
        c.arrangeCyclinderBaseColor();
        List<Material> m = c.paintMaterialsForGrayScaleTests;
        // Materials alternate A, B, A, B opacity colours, and the fifth keeps its default colour.
        Assert.Equal(new[] { version.colorsForMatA.colorOpacity, version.colorsForMatB.colorOpacity, version.colorsForMatA.colorOpacity, version.colorsForMatB.colorOpacity, default }, m.Select(x => x.GetColor("_Color")));
        Assert.Equal(version.colorsForMatB.colorRimColorOpacity, m[3].GetColor("_RimColor"));

        Material ball = new Material();
        // With no ball skin selected, the ball's colour is left at its default.
        c.updatePaintBallGrayScaleColor(ball, 1);
        Assert.Equal(default, ball.GetColor("_Color"));
        scene.paintBallMarketManager.selectedBallSkins.Add(0);
        // After skin 0 is selected, argument 1 applies B's colour and argument 2 applies A's rim
        // colour.
        c.updatePaintBallGrayScaleColor(ball, 1);
        Assert.Equal(version.colorsForMatB.colorOpacity, ball.GetColor("_Color"));
        c.updatePaintBallGrayScaleColor(ball, 2);
        Assert.Equal(version.colorsForMatA.colorRimColorOpacity, ball.GetColor("_RimColor"));
    }
}

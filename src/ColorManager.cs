/*
 * Picks and applies visual themes for the current level. It writes colors, textures and floats
 * into shared materials, switches environment objects and fog, and hands callers level-specific
 * materials, textures and ball colors. Most lookups take a bonus, map or normal index from
 * GameManager and wrap it with a modulo over the matching theme list, so any non-negative index
 * lands on an entry of a non-empty list. The worldTheme field links arrangeEnvironmentForLevel and
 * getBackgroundMetaForEnvironment: each either recomputes it via SetWorldTheme or reuses it,
 * depending on setThemeAgain. Where SettingsManager custom settings are checked, they take
 * precedence over theme materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
	public List<GameObject> uiGameObjectListToBeOpenAndClose;
	public Material backgroundMaterial;
	public Transform midCyclinder;
	/// <summary>
	/// These renderers get the same road material as midCyclinder and follow the same visibility
	/// toggle.
	/// </summary>
	[SerializeField]
	List<MeshRenderer> miniMididCyclinders;

	public List<NormalLevelThemeMeta> normalLevelThemeMetaList;
	public List<MapLevelThemeMeta> mapLevelThemeMetaList;
	public List<BonusLevelThemeMeta> bonusLevelThemeMetaList;

	public Material ciftEngelArka;
	public Material ciftEngelOn;

	public GameObject environmentGameObject;

	public Material curvyRoadMaterial;
	public Material yanYuzeyMaterial;
	public List<WorldTheme> worldThemeList;
	public WorldTheme specialWorldTheme;
	public GameObject specialWorldGo;
	/// <summary>
	/// Stays null when SetWorldTheme finds no entry for the level, and holds specialWorldTheme once
	/// special mode has applied it.
	/// </summary>
	WorldTheme worldTheme;

	public List<GameObject> worldParentObjects;

	public List<PaintStartGrayScaleVersion> _paintStartGrayScaleVersions;
	public List<Material> paintMaterialsForGrayScaleTests;

	public Material normalLevelRainbow;
	public Material mapliLevelRainbow;
	public Texture rainbowTexture2;
	public Texture rainbowTexture3;


	public Texture greyTextureOfMapLevel;

	public List<Material> paintBallMaterialList;

	/// <summary>
	/// Each Awake overwrites this, so other code reaches the instance that woke most recently.
	/// </summary>
	public static ColorManager instance;

	public List<Texture> oldBonusTextures;

	/// <summary>
	/// Position in worldThemeList for the settings-panel cycle; only ChangeThemeForSettingsPanel
	/// advances it.
	/// </summary>
	int currentThemeIndex;

	void Awake()
	{
		instance = this;
		currentThemeIndex = 0;
	}


	/// <summary>
	/// Steps to the next world theme, wrapping around, then reapplies environment and background
	/// with setThemeAgain false so the level-based SetWorldTheme does not replace the choice.
	/// Starting at 0 with three themes, calls pick 1, 2, 0.
	/// </summary>
	public void ChangeThemeForSettingsPanel()
	{
		currentThemeIndex++;
		currentThemeIndex = currentThemeIndex % worldThemeList.Count;
		worldTheme = worldThemeList[currentThemeIndex];
		arrangeEnvironmentForLevel(false);
		arrangeBackgroundForLevel(false);
	}

	/// <summary>
	/// Writes one grayscale palette into the test materials taken as consecutive pairs: even
	/// indices get the A colors, odd indices the B colors.
	/// </summary>
	public void arrangeCyclinderBaseColor()
	{

		int theIndex = FirebaseController.GrayScaleColorId;
		// Example: id 5 with 3 versions picks version 2.
		PaintStartGrayScaleVersion theVersion = _paintStartGrayScaleVersions[theIndex % _paintStartGrayScaleVersions.Count];

		// Integer division skips an unpaired last material: with 5 materials, indices 0 to 3 are
		// written and index 4 keeps its colors.
		for (int i = 0; i < (paintMaterialsForGrayScaleTests.Count / 2); i++)
			{
				int matAIndex = i * 2;
				int matBIndex = i * 2 + 1;

				paintMaterialsForGrayScaleTests[matAIndex].SetColor("_Color", theVersion.colorsForMatA.colorOpacity);
				paintMaterialsForGrayScaleTests[matAIndex].SetColor("_RimColor", theVersion.colorsForMatA.colorRimColorOpacity);

				paintMaterialsForGrayScaleTests[matBIndex].SetColor("_Color", theVersion.colorsForMatB.colorOpacity);
				paintMaterialsForGrayScaleTests[matBIndex].SetColor("_RimColor", theVersion.colorsForMatB.colorRimColorOpacity);
			}
	}



	/// <summary>
	/// Uses the same A/B split as arrangeCyclinderBaseColor, by the parity of blockIndex. Leaves
	/// the material untouched when PaintBallMarketManager reports no selected ball.
	/// </summary>
	public void updatePaintBallGrayScaleColor(Material m, int blockIndex)
	{
		int theIndex = FirebaseController.GrayScaleColorId;
		PaintStartGrayScaleVersion theVersion = _paintStartGrayScaleVersions[theIndex % _paintStartGrayScaleVersions.Count];

		if (PaintBallMarketManager.instance.isThereAnySelectedBall())
		{
			if (blockIndex % 2 == 0)
			{
				m.SetColor("_Color", theVersion.colorsForMatA.colorOpacity);
				m.SetColor("_RimColor", theVersion.colorsForMatA.colorRimColorOpacity);
			}
			else
			{
				m.SetColor("_Color", theVersion.colorsForMatB.colorOpacity);
				m.SetColor("_RimColor", theVersion.colorsForMatB.colorRimColorOpacity);
			}
		}
	}


	/// <summary>
	/// Levels up to 4 use the first theme and levels 5 to 9 the second. Later levels move one theme
	/// per ten levels, wrapped over the list.
	/// </summary>
	void SetWorldTheme()
	{
		worldTheme = null;
		// The first two bands leave worldTheme null when the list is too short for them.
		if (GameManager.instance.LEVEL <= 4)
		{
			if (worldThemeList.Count > 0)
			{
				worldTheme = worldThemeList[0];
			}
		}
		else if (GameManager.instance.LEVEL <= 9)
		{
			if (worldThemeList.Count > 1)
			{
				worldTheme = worldThemeList[1];
			}
		}
		else
		{
			// Example: LEVEL 25 gives 25 / 10 + 1 = 3, which is index 3 with four themes and wraps
			// to 0 with three.
			int num = GameManager.instance.LEVEL / 10 + 1;
			num %= worldThemeList.Count;

			worldTheme = worldThemeList[num];
		}
	}

	/// <summary>
	/// When environment mode is on, applies the world theme's road and side textures and activates
	/// one world object. It then colors the road, side and prop materials from a level theme picked
	/// by mode. Passing false keeps the worldTheme already set.
	/// </summary>
	public void arrangeEnvironmentForLevel(bool setThemeAgain = true)
	{
		// arrangeBackgroundForLevel can set fog again afterwards, along with its color.
		RenderSettings.fog = GameManager.EnvironmentModeActive;

		if (!GameManager.EnvironmentModeActive)
		{
			environmentGameObject.SetActive(false);
			return;
		}
		else
		{
			environmentGameObject.SetActive(true);
		}

		if (setThemeAgain)
		{
			SetWorldTheme();
		}

		// Every world object and the special one are switched off first, so only the one chosen
		// below stays active.
		foreach (GameObject item in worldParentObjects)
		{
			item.SetActive(false);
		}
		specialWorldGo.SetActive(false);

		if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
		{
			// This overwrites the field, so later calls that pass setThemeAgain false still see
			// specialWorldTheme.
			worldTheme = specialWorldTheme;
		}

		if (worldTheme != null)
		{
			curvyRoadMaterial.SetTexture("_TextureSample0", worldTheme.curvyRoadTexture);
			yanYuzeyMaterial.SetTexture("_TextureSample0", worldTheme.yanYuzeyTexture);

			// Only normal mode shows the theme's own world object; every other mode, special
			// included, shows specialWorldGo.
			if (GameManager.instance.gameMode == GameMode.NORMAL)
			{
				worldParentObjects[worldTheme.worldParentIndex].SetActive(true);
			}
			else
			{
				specialWorldGo.SetActive(true);
			}

			int index = 0;
			WorldLevelTheme levelTheme = null;
			if (GameManager.instance.isInBonusMode())
			{
				index = GameManager.instance.getBonusExactIndex();
				levelTheme = worldTheme.worldLevelThemeListForBonus[index % worldTheme.worldLevelThemeListForBonus.Count];
			}
			else if (GameManager.instance.isInMapMode())
			{
				index = GameManager.instance.getInMapModeExactIndex();
				levelTheme = worldTheme.worldLevelThemeListForGradient[index % worldTheme.worldLevelThemeListForGradient.Count];

			}
			else
			{
				index = GameManager.instance.getNormalLevelExactIndex();
				levelTheme = worldTheme.worldLevelThemeList[index % worldTheme.worldLevelThemeList.Count];
			}

			// Replaces the choice above with a worldLevelThemeList entry picked by the last
			// completed special level index.
			if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
			{
				index = SpecialModeManager.instance.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX;
				levelTheme = worldTheme.worldLevelThemeList[index % worldTheme.worldLevelThemeList.Count];
			}


			if (levelTheme != null)
			{
				curvyRoadMaterial.SetColor("_Color0", levelTheme.curvyRoadColor);
				curvyRoadMaterial.SetColor("_Color1", levelTheme.curvyRoad2Color);
				yanYuzeyMaterial.SetColor("_Color0", levelTheme.yanYuzeyColor);
				yanYuzeyMaterial.SetColor("_Color1", levelTheme.yanYuzey2Color);

				// Each prop material takes the prop color at its own index, or the last color when
				// the level theme has fewer: the inner loop stops at the highest j below
				// propThemeList.Count. Example: with 2 colors, materials 0 and 1 get colors 0 and
				// 1, and material 4 gets color 1.
				for (int i = 0; i < worldTheme.propMaterials.Count; i++)
				{
					bool foundLevelThemeColor = false;
					for (int j = i; j >= 0; j--)
					{
						if (levelTheme.propThemeList.Count > j)
						{
							worldTheme.propMaterials[i].SetColor("_Color0", levelTheme.propThemeList[j].propColor);
							foundLevelThemeColor = true;
							break;
						}
					}

					// Reached only when propThemeList is empty; every prop then gets one fixed
					// light color with zero alpha.
					if (!foundLevelThemeColor)
					{
						worldTheme.propMaterials[i].SetColor("_Color0", new Color(229.0f / 255, 227.0f / 255, 206.0f / 255, 0f));
					}
				}
			}
			else
			{
				Debug.Log("worldLevelTheme is null !");
			}
		}
		else
		{
			Debug.Log("WorldTheme is null !");
		}

	}

	/// <summary>
	/// Uses the same mode and index rules as arrangeEnvironmentForLevel, except that it has no
	/// special-mode branch. Returns null when there is no world theme.
	/// </summary>
	BackgroundMeta getBackgroundMetaForEnvironment(bool setThemeAgain = true)
	{

		if (setThemeAgain)
		{
			SetWorldTheme();
		}

		if (worldTheme != null)
		{
			int index = 0;
			WorldLevelTheme levelTheme = null;
			if (GameManager.instance.isInBonusMode())
			{
				index = GameManager.instance.getBonusExactIndex();
				levelTheme = worldTheme.worldLevelThemeListForBonus[index % worldTheme.worldLevelThemeListForBonus.Count];
			}
			else if (GameManager.instance.isInMapMode())
			{
				index = GameManager.instance.getInMapModeExactIndex();
				levelTheme = worldTheme.worldLevelThemeListForGradient[index % worldTheme.worldLevelThemeListForGradient.Count];
			}
			else
			{
				index = GameManager.instance.getNormalLevelExactIndex();
				levelTheme = worldTheme.worldLevelThemeList[index % worldTheme.worldLevelThemeList.Count];
			}

			if (levelTheme != null)
			{
				return levelTheme.backgroundMeta;
			}
		}

		return null;
	}

	/// <summary>
	/// Cycles through the current map theme's ball colors with a counter that persists between
	/// calls. With shouldResetIndexBack true it returns the next color without advancing. Example:
	/// after two normal calls the counter is 1, a peek returns color 2 and the counter stays 1.
	/// </summary>
	public Color getBallColorForMapLevel(bool shouldResetIndexBack = false)
	{
		MapLevelThemeMeta mapThemeMeta = mapLevelThemeMetaList[GameManager.instance.getInMapModeExactIndex() % mapLevelThemeMetaList.Count];

		ballColorForMapLevelIndex += 1;
		int index = ballColorForMapLevelIndex;

		if (shouldResetIndexBack)
			ballColorForMapLevelIndex--;

		return mapThemeMeta.ballColorList[index % mapThemeMeta.ballColorList.Count];
	}

	 /// <summary>
	 /// Starts at -1 so the first increment selects the list's first color.
	 /// </summary>
	 int ballColorForMapLevelIndex = -1;

	/// <summary>
	/// Same cycling over the current bonus theme's ball colors, with no peek option.
	/// </summary>
	public Color getBallColorForBonusLevel()
	{
		ballColorForBonusIndex += 1;

		BonusLevelThemeMeta bonusThemeMeta = bonusLevelThemeMetaList[GameManager.instance.getBonusExactIndex() % bonusLevelThemeMetaList.Count];

		return bonusThemeMeta.ballColorList[ballColorForBonusIndex % bonusThemeMeta.ballColorList.Count];
	}

	int ballColorForBonusIndex = -1;

	/// <summary>
	/// The next ball-color calls then start again from each list's first color.
	/// </summary>
	public void resetBallColorIndexes()
	{
		ballColorForMapLevelIndex = -1;
		ballColorForBonusIndex = -1;
	}


	/// <summary>
	/// Later rules override earlier ones: first the mode's own theme list, then the environment
	/// theme when environment mode is on, then the special world theme in special mode. A null
	/// result leaves backgroundMaterial unchanged.
	/// </summary>
	public void arrangeBackgroundForLevel(bool setThemeAgain = true)
	{

		BackgroundMeta backMeta = null;

		if (GameManager.instance.isInBonusMode())
		{
			backMeta = bonusLevelThemeMetaList[GameManager.instance.getBonusExactIndex() % bonusLevelThemeMetaList.Count].backgroundMeta;
		}
		else if (GameManager.instance.isInMapMode())
		{
			backMeta = mapLevelThemeMetaList[GameManager.instance.getInMapModeExactIndex() % mapLevelThemeMetaList.Count].backgroundMeta;
		}
		else
		{
			if (GameManager.PaintMode)
			{
				backMeta = normalLevelThemeMetaList[GameManager.instance.getNormalLevelExactIndex() % normalLevelThemeMetaList.Count].paintBackgroundMeta;
			}
			else
			{
				backMeta = normalLevelThemeMetaList[GameManager.instance.getNormalLevelExactIndex() % normalLevelThemeMetaList.Count].backgroundMeta;
			}
		}

		if (GameManager.EnvironmentModeActive)
		{
			// If this lookup returns null, nothing below is applied.
			backMeta = getBackgroundMetaForEnvironment(setThemeAgain);
		}

		if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
		{
			backMeta = specialWorldTheme.worldLevelThemeList[SpecialModeManager.instance.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX % specialWorldTheme.worldLevelThemeList.Count].backgroundMeta;
		}



		if (backMeta != null)
		{
			backgroundMaterial.SetFloat("_TopLine", backMeta.topLineY);
			backgroundMaterial.SetFloat("_BottomLine", backMeta.bottomLineY);
			// Custom colors replace only the four gradient colors; the line heights still come
			// from backMeta, and fog is not changed on this path.
			if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomBg)
			{
				backgroundMaterial.SetColor("_GradientTopColor", SettingsManager.instance.backGroundGradientTopColor);
				backgroundMaterial.SetColor("_GradientBottomColor", SettingsManager.instance.backGroundGradientBottomColor);

				backgroundMaterial.SetColor("_OverTopColor", SettingsManager.instance.backGroundGradientTopColor);
				backgroundMaterial.SetColor("_BelowBottomColor", SettingsManager.instance.backGroundGradientBottomColor);
			}
			else
			{
				backgroundMaterial.SetColor("_GradientTopColor", backMeta.gradientTopColor);
				backgroundMaterial.SetColor("_GradientBottomColor", backMeta.gradientBottomColor);

				backgroundMaterial.SetColor("_OverTopColor", backMeta.gradientTopColor);
				backgroundMaterial.SetColor("_BelowBottomColor", backMeta.gradientBottomColor);

				if (GameManager.EnvironmentModeActive)
				{
					RenderSettings.fog = true;
					RenderSettings.fogColor = backMeta.gradientBottomColor;
				}
				else
				{
					RenderSettings.fog = false;
				}
			}
		}

	}

	/// <summary>
	/// Bonus mode uses getOrtaMaterial; other modes use the road last chosen in MarketManager.
	/// Visibility then follows the settings road toggle when a SettingsManager exists.
	/// </summary>
	public void changeRoadForLevel()
	{
		if (GameManager.instance.isInBonusMode())
		{
			midCyclinder.GetComponent<MeshRenderer>().material = getOrtaMaterial();
			for (int i = 0; i < miniMididCyclinders.Count; i++)
			{
				miniMididCyclinders[i].material = getOrtaMaterial();
			}
		}
		else
		{
			midCyclinder.GetComponent<MeshRenderer>().material = MarketManager.instance.getLastSelectedRoadMaterial();
			for (int i = 0; i < miniMididCyclinders.Count; i++)
			{
				miniMididCyclinders[i].material = MarketManager.instance.getLastSelectedRoadMaterial();
			}
		}

		if (SettingsManager.instance != null)
		{
			midCyclinder.gameObject.SetActive(SettingsManager.instance.toggleForDisplayRoad.isOn);
			for (int i = 0; i < miniMididCyclinders.Count; i++)
			{
				miniMididCyclinders[i].gameObject.SetActive(SettingsManager.instance.toggleForDisplayRoad.isOn);
			}
		}



	}

	/// <summary>
	/// Leaves visibility as it is.
	/// </summary>
	public void changeRoad(Material material)
	{
		midCyclinder.GetComponent<MeshRenderer>().material = material;
		for (int i = 0; i < miniMididCyclinders.Count; i++)
		{
			miniMididCyclinders[i].material = material;
		}
	}

	/// <summary>
	/// Custom-theme materials come first and apply even in bonus mode. Otherwise bonus mode gives
	/// null and every other mode gives ciftEngelArka.
	/// </summary>
	public Material getDisMaterial()
	{
		if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomTheme)
		{
			if (GameManager.PaintMode)
			{
				return SettingsManager.instance.customDisMaterialForPaintMode;
			}
			else
			{
				return SettingsManager.instance.customDisMaterial;
			}
		}

		if (GameManager.instance.isInBonusMode())
		{
			return null;
		}
		else if (GameManager.instance.isInMapMode())
		{
			return ciftEngelArka;
		}
		else if (GameManager.PaintMode)
		{
			return ciftEngelArka;
		}
		else
		{
			return ciftEngelArka;
		}
	}

	/// <summary>
	/// Same precedence as getDisMaterial, but the non-bonus result is ciftEngelOn.
	/// </summary>
	public Material getDisMaterialForCiftEngel()
	{
		if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomTheme)
		{
			if (GameManager.PaintMode)
			{
				return SettingsManager.instance.customDisMaterialForPaintMode;
			}
			else
			{
				return SettingsManager.instance.customDisMaterial;
			}
		}

		if (GameManager.instance.isInBonusMode())
		{
			return null;
		}
		else
		{
			return ciftEngelOn;
		}
	}

	/// <summary>
	/// After the custom-theme check and a null for bonus mode, reads the normal-level theme list.
	/// PaintMode chooses the paint or regular material, and the index is the last completed special
	/// level in special mode, otherwise the normal level index.
	/// </summary>
	public Material getIcMaterial()
	{

		if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomTheme)
		{
			if (GameManager.PaintMode)
			{
				return SettingsManager.instance.customIcMaterialForPaintMode;
			}
			else
			{
				return SettingsManager.instance.customIcMaterial;
			}
		}

		if (GameManager.instance.isInBonusMode())
		{
			return null;
		}
		if (GameManager.PaintMode)
		{
			if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
			{
				return normalLevelThemeMetaList[SpecialModeManager.instance.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX % normalLevelThemeMetaList.Count].paintIc1Material;
			}
			else
			{
				return normalLevelThemeMetaList[GameManager.instance.getNormalLevelExactIndex() % normalLevelThemeMetaList.Count].paintIc1Material;
			}
		}
		else
		{
			if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
			{
				return normalLevelThemeMetaList[SpecialModeManager.instance.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX % normalLevelThemeMetaList.Count].ic1Material;
			}
			else
			{
				return normalLevelThemeMetaList[GameManager.instance.getNormalLevelExactIndex() % normalLevelThemeMetaList.Count].ic1Material;
			}
		}
	}

	/// <summary>
	/// Follows the same rules as getIcMaterial for each theme's second material.
	/// </summary>
	public Material getIc2Material()
	{

		if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomTheme)
		{
			if (GameManager.PaintMode)
			{
				return SettingsManager.instance.customIc2MaterialForPaintMode;
			}
			else
			{
				return SettingsManager.instance.customIc2Material;
			}
		}

		if (GameManager.instance.isInBonusMode())
		{
			return null;
		}
		if (GameManager.PaintMode)
		{
			if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
			{
				return normalLevelThemeMetaList[SpecialModeManager.instance.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX % normalLevelThemeMetaList.Count].paintIc2Material;
			}
			else
			{
				return normalLevelThemeMetaList[GameManager.instance.getNormalLevelExactIndex() % normalLevelThemeMetaList.Count].paintIc2Material;
			}
		}
		else
		{
			if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
			{
				return normalLevelThemeMetaList[SpecialModeManager.instance.LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX % normalLevelThemeMetaList.Count].ic2Material;
			}
			else
			{
				return normalLevelThemeMetaList[GameManager.instance.getNormalLevelExactIndex() % normalLevelThemeMetaList.Count].ic2Material;
			}
		}
	}

	/// <summary>
	/// Returns the same material as getIcMaterial in every case, since its custom-theme branch
	/// matches that method's.
	/// </summary>
	public Material getImitatoric1Material()
	{
		if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomTheme)
		{
			if (GameManager.PaintMode)
			{
				return SettingsManager.instance.customIcMaterialForPaintMode;
			}
			else
			{
				return SettingsManager.instance.customIcMaterial;
			}
		}
		return getIcMaterial();
	}

	/// <summary>
	/// Likewise matches getIc2Material in every case.
	/// </summary>
	public Material getImitatoric2Material()
	{
		if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomTheme)
		{
			if (GameManager.PaintMode)
			{
				return SettingsManager.instance.customIc2MaterialForPaintMode;
			}
			else
			{
				return SettingsManager.instance.customIc2Material;
			}
		}
		return getIc2Material();
	}

	/// <summary>
	/// After custom-theme materials, returns the road material of the current bonus, map or normal
	/// theme.
	/// </summary>
	public Material getOrtaMaterial()
	{
		if (SettingsManager.instance != null && SettingsManager.instance.isUsingCustomTheme)
		{
			if (GameManager.PaintMode)
			{
				return SettingsManager.instance.customOrtaMaterialForPaintMode;
			}
			else
			{
				return SettingsManager.instance.customOrtaMaterial;
			}
		}
		if (GameManager.instance.isInBonusMode())
		{
			return bonusLevelThemeMetaList[GameManager.instance.getBonusExactIndex() % bonusLevelThemeMetaList.Count].roadMaterial;
		}
		else if (GameManager.instance.isInMapMode())
		{
			return mapLevelThemeMetaList[GameManager.instance.getInMapModeExactIndex() % mapLevelThemeMetaList.Count].roadMaterial;
		}
		else
		{
			return normalLevelThemeMetaList[GameManager.instance.getNormalLevelExactIndex() % normalLevelThemeMetaList.Count].roadMaterial;
		}

	}

	/// <summary>
	/// Both sources wrap the bonus index over their own length.
	/// </summary>
	public Texture getTextureOfBonusLevel()
	{
		if (FirebaseController.UseMandalaTextures)
		{
			return bonusLevelThemeMetaList[GameManager.instance.getBonusExactIndex() % bonusLevelThemeMetaList.Count].bonusLevelTexture;
		}
		else
		{
			return oldBonusTextures[GameManager.instance.getBonusExactIndex() % oldBonusTextures.Count];
		}
	}

	public Texture getGrayTextureOfBonusLevel()
	{
		return bonusLevelThemeMetaList[GameManager.instance.getBonusExactIndex() % bonusLevelThemeMetaList.Count].grayScaleTexture;
	}

	public Texture getTextureOfMapLevel()
	{
		return mapLevelThemeMetaList[GameManager.instance.getInMapModeExactIndex() % mapLevelThemeMetaList.Count].levelTexture;
	}

	/// <summary>
	/// Selection 0 applies rainbowTexture2 and 1 applies rainbowTexture3; any other value leaves
	/// both materials unchanged. The two materials use different property names for the texture.
	/// </summary>
	public void updateGokkusagiTextureFromSettings(int selection)
	{
		if (selection == 0)
		{
			normalLevelRainbow.SetTexture("_FillTexture", rainbowTexture2);
			mapliLevelRainbow.SetTexture("_FillTex", rainbowTexture2);
		}
		else if (selection == 1)
		{
			normalLevelRainbow.SetTexture("_FillTexture", rainbowTexture3);
			mapliLevelRainbow.SetTexture("_FillTex", rainbowTexture3);
		}
	}

	/// <summary>
	/// The thrown-ball count goes through PaintBallMarketManager first, then wraps over
	/// paintBallMaterialList.
	/// </summary>
	public Material getPaintBallMaterial(int numberOfThrownBall)
	{
		int index = PaintBallMarketManager.instance.getExactIndexForThis(numberOfThrownBall);
		return paintBallMaterialList[index % paintBallMaterialList.Count];
	}


}

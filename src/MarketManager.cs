/*
 * Loads the saved character and road ids from PlayerPrefs at Awake, each defaulting to 0. It
 * passes the character id to Player and uses the road id as an index into roadMaterials.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketManager : MonoBehaviour
{
    public static MarketManager instance;
    [HideInInspector]
    public int lastSelectedCharacterID;
    int lastSelectedRoadID;
    public List<Material> roadMaterials;

    void Awake()
    {
        instance = this;
        lastSelectedCharacterID = PlayerPrefs.GetInt("LAST_SELECTED_CHARACTER_ID", 0);
        lastSelectedRoadID = PlayerPrefs.GetInt("LAST_SELECTED_ROAD_ID", 0);
    }

    public void reLoadLastSelectedChar()
    {
        Player.instance.characterChanged(lastSelectedCharacterID);
    }

    public Material getLastSelectedRoadMaterial()
    {
        // The saved id must be below roadMaterials.Count, or the indexer throws.
        return roadMaterials[lastSelectedRoadID];
    }
}

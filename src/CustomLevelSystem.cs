/*
 * An asset holding a list of LevelIdentifier entries, created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "MyObjects/CustomLevel")]
public class CustomLevelSystem : ScriptableObject
{
	public List<LevelIdentifier> levelList;
}

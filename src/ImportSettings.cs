/*
 * Asset storing a common asset path and a list of named levels with their relative folder paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImportSettings : ScriptableObject {

	public string commonPath = "Assets/assets/common";
	public List<LevelLocation> levelLocations = new List<LevelLocation>  ();
}

[System.Serializable]
public class LevelLocation
{
	public string name;
	public string relativeFolderPath;
}

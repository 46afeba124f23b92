/*
 * Serializable asset that gathers one scene's location, name, settings and data objects, together
 * with its actors, hit boxes, medals, badges, sounds and a Puck reference.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneData : ScriptableObject{

	public string location;
	public string sceneName;
	
	public SceneSettings settings;
	public InstructionsDialogModel instructions;
	public PlayerData playerData;
	public PuckData pukData;
	public RecticleData retData;
	
	public List<Actor> actors;
	public List<HitBox> hitBoxes;

	public List<Medal> medals;
	public List<Badge> badges;
	public List<SoundInfo> sounds;

	public Puck puckPrefab;
}

/*
 * Lookup table from in-game badge and medal keys to the achievement ids passed to
 * PlayGameServices. GameState holds a single instance in a static field. Medal keys join a level
 * name with Bronze, Silver or Gold, and the other keys are badge ids. The table is filled in the
 * constructor and only read afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class IdMap {
	
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so every key in the constructor must be distinct.
	/// </summary>
	public Dictionary<string,string> idsMap = new Dictionary<string,string>();
	
	public IdMap()
	{		
		idsMap.Add("basementBronze","YOUR_ACHIEVEMENT_ID_01");
		idsMap.Add("basementSilver","YOUR_ACHIEVEMENT_ID_02");
		idsMap.Add("basementGold","YOUR_ACHIEVEMENT_ID_03");
		
		idsMap.Add("dryer","YOUR_ACHIEVEMENT_ID_04");
		idsMap.Add("socks","YOUR_ACHIEVEMENT_ID_05");
		
		idsMap.Add("streetHockeyBronze","YOUR_ACHIEVEMENT_ID_06");
		idsMap.Add("streetHockeySilver","YOUR_ACHIEVEMENT_ID_07");
		idsMap.Add("streetHockeyGold","YOUR_ACHIEVEMENT_ID_08");
		
		idsMap.Add("target","YOUR_ACHIEVEMENT_ID_09");
		idsMap.Add("hydrant","YOUR_ACHIEVEMENT_ID_10");
		
		idsMap.Add("CommunityRinkBronze","YOUR_ACHIEVEMENT_ID_11");
		idsMap.Add("CommunityRinkSilver","YOUR_ACHIEVEMENT_ID_12");
		idsMap.Add("CommunityRinkGold","YOUR_ACHIEVEMENT_ID_13");
		
		idsMap.Add("pylon","YOUR_ACHIEVEMENT_ID_14");
		idsMap.Add("coffee","YOUR_ACHIEVEMENT_ID_15");
		
		idsMap.Add("PondBronze","YOUR_ACHIEVEMENT_ID_16");
		idsMap.Add("PondSilver","YOUR_ACHIEVEMENT_ID_17");
		idsMap.Add("PondGold","YOUR_ACHIEVEMENT_ID_18");
			
		idsMap.Add("fish","YOUR_ACHIEVEMENT_ID_19");
		idsMap.Add("beaver","YOUR_ACHIEVEMENT_ID_20");
		
		idsMap.Add("JuniorArenaBronze","YOUR_ACHIEVEMENT_ID_21");
		idsMap.Add("JuniorArenaSilver","YOUR_ACHIEVEMENT_ID_22");
		idsMap.Add("JuniorArenaGold","YOUR_ACHIEVEMENT_ID_23");
		
		idsMap.Add("mask","YOUR_ACHIEVEMENT_ID_24");
		idsMap.Add("goal","YOUR_ACHIEVEMENT_ID_25");
		
		idsMap.Add("ArenaBronze","YOUR_ACHIEVEMENT_ID_26");
		idsMap.Add("ArenaSilver","YOUR_ACHIEVEMENT_ID_27");
		idsMap.Add("ArenaGold","YOUR_ACHIEVEMENT_ID_28");
		
		idsMap.Add("goldpuck","YOUR_ACHIEVEMENT_ID_29");
		idsMap.Add("foamfinger","YOUR_ACHIEVEMENT_ID_30");
		
		idsMap.Add("StoreBronze","YOUR_ACHIEVEMENT_ID_31");
		idsMap.Add("StoreSilver","YOUR_ACHIEVEMENT_ID_32");
		idsMap.Add("StoreGold","YOUR_ACHIEVEMENT_ID_33");
		
		idsMap.Add("store","YOUR_ACHIEVEMENT_ID_34");
		idsMap.Add("hammer","YOUR_ACHIEVEMENT_ID_35");
	}
	
	public  string GetAndroidId(string iphoneId)
	{
		// Keys are case-sensitive, so "basementBronze" matches but "BasementBronze" does not. A
		// key that is not found logs a warning and returns an empty string, which GameState still
		// passes on to unlockAchievement.
		if(idsMap.ContainsKey(iphoneId))
		{
			Debug.Log(idsMap[iphoneId] + " "+ iphoneId);
			return idsMap[iphoneId];
		}
		
		Debug.LogWarning("unknown key"+ iphoneId);
		return string.Empty;
	}
	
}

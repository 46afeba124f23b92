/*
 * Static helpers that keep the player's progress in PlayerPrefs and report it to PlayGameServices.
 * Level data comes from the LevelInfo enum names, split on '_': part 0 is the level id, parts 1
 * and 2 are its two badge ids, part 6 is the name used for achievement keys, and the part at the
 * MedalType's value holds that medal's score threshold. Best scores are stored under the full enum
 * name. Medals are stored under level plus medal name, and badges are kept as one comma-joined
 * string. After a round, callers set latestScore, latestAll and latestBonus before
 * CheckScoreForMedalsAndBadges reads them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameState
{
	/// <summary>
	/// PlayerPrefs key names.
	/// </summary>
	public static string BADGES = "BADGES";
	public static string AUDIO = "AUDIO";
	public static string CURRENT_LEVEL = "CURRENT_LEVEL";
	public static char DELIMETER = ',';
	public static char ENUMDELIM = '_';
	public static int latestScore;
	public static string latestAll;
	public static string latestBonus;
	/// <summary>
	/// Maps badge and medal keys to the ids sent to PlayGameServices.
	/// </summary>
	public static IdMap iphonetoAndroidMap = new IdMap();
	
	public static List<string> UnlockedLevels()
	{
		// Enum order decides level order here and in NextLevel.
		List<string> levelNames = new List<string>();
		List<string> unlocked = new List<string>();		
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			levelNames.Add(enumInfo.ToString());
		}		
		//unlock initial level.
		unlocked.Add(levelNames[0].Split(ENUMDELIM)[0]);		
		for(int i = 0; i<levelNames.Count; i++)
		{
			// Level i+1 unlocks when level i's stored best reaches level i's bronze threshold. The
			// last level is skipped so that i+1 stays in range.
			if(PlayerPrefs.GetInt(levelNames[i],0) >= MedalThreshold(levelNames[i].Split(ENUMDELIM)[0],MedalType.Bronze) && i != levelNames.Count-1)
			{
				unlocked.Add(levelNames[i+1].Split(ENUMDELIM)[0]);
			}
		}
		return unlocked;
	}
		
	
	public static bool ShouldShowForm()
	{
		// Uses the local date. The result is true at most once per calendar day, and only after a
		// positive latestScore.
		string today = System.DateTime.Now.ToString("yyyy-MM-dd");
		string formDateShown = PlayerPrefs.GetString("formShowDate","0000-00-00");
			
		Debug.Log("should show form" + today + " " + formDateShown);
		
		
		
		
		if(latestScore > 0 && formDateShown != today)
		{
			// Saving the date here means a second call on the same day returns false.
			PlayerPrefs.SetString("formShowDate",today);
			return true;
		}
	
		return false;	
	}
		
	public static bool CleanSlate()
	{
		// True only when just the first level is unlocked and its best score is still zero.
		if(UnlockedLevels().Count == 1 && GetScore(UnlockedLevels()[0]) == 0)		
		{
			return true;
		}
		
		return false;
	}
	
	public static string GetUID()
	{
		return PlayerPrefs.GetString("UID",string.Empty);
	}
	
	public static void SetUID(string uid)
	{
		PlayerPrefs.SetString("UID",uid);
		PlayerPrefs.Save();
	}
	
	public static void SetScoreIfHighest(int levelScore)
	{
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			//check if one of our levels names matches current level
			//if so, check in current score
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(GetCurrentLevel()))
			{
				int currScore = PlayerPrefs.GetInt(enumInfo.ToString(),0);
				// Stores the score only when it beats the saved best, so a lower round score
				// leaves the best unchanged.
				if(levelScore > currScore)
				{	
					PlayerPrefs.SetInt(enumInfo.ToString(),levelScore);					
				}
			}
		}
	}
	
	public static int GetScore(string levelid)
	{
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(levelid))
			{
				// Uses the first enum entry whose level id matches. A level with no entry scores
				// 0.
				return PlayerPrefs.GetInt(enumInfo.ToString(),0);
			}
		}
		return 0;		
	}
	
	public static int GetScore()
	{
		return GetScore(GetCurrentLevel());
		
	}
	
	public static List<string> GetAvailableBadges(string levelid)
	{
		List<string> badges = new List<string>();	
		
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(levelid))
			{
				// Returns the two badge ids from the enum name's parts 1 and 2.
				string badge1 = enumInfo.ToString().Split(ENUMDELIM)[1];
				string badge2 = enumInfo.ToString().Split(ENUMDELIM)[2];			
				badges.Add(badge1);
				badges.Add(badge2);
			}		
		}
		return badges;
	}
	
	public static List<string> GetAvailableBadges()
	{		
		return GetAvailableBadges(GetCurrentLevel());
	}
	
	public static List<string> GetAquiredBadges(string levelid)
	{
		//aquired badges in the given level
		List<string> aqbadges = new List<string>();	
		
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(levelid))
			{
				string badge1 = enumInfo.ToString().Split(ENUMDELIM)[1];
				string badge2 = enumInfo.ToString().Split(ENUMDELIM)[2];			
				
				if(Badges().Contains(badge1))
				{aqbadges.Add(badge1);}
				if(Badges().Contains(badge2))
				{aqbadges.Add(badge2);}
			}		
		}
		return aqbadges;
	}
	
	public static List<string> GetAquiredBadges()
	{		
		return GetAquiredBadges(GetCurrentLevel());
	}
	
	
	public static string GetCurrentLevel()
	{
		// With nothing saved, the current level is "Basement".
		return PlayerPrefs.GetString(CURRENT_LEVEL,"Basement");
	}
	
	public static void SetCurrentLevel(string level)
	{	
		PlayerPrefs.SetString(CURRENT_LEVEL,level);
	}
	
	public static string GetCurrentGamecenterLevel()
	{
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(GetCurrentLevel()))
			{
				// Part 6 of the enum name is the prefix for medal achievement keys. Returns null
				// when the current level has no entry.
				return enumInfo.ToString().Split(ENUMDELIM)[6];
			}
			
		}
		return null;
	}
	
	public static List<string> Badges()
	{
		string temp = PlayerPrefs.GetString(BADGES,string.Empty);
		// An empty stored string gives an empty list instead of one empty badge.
		if (temp == string.Empty) 
		{
			return new List<string>();
		}
		
		List<string> badges = new List<string>(temp.Split(DELIMETER));
		return badges;
		
	}
	
	public static void AddBadge(string badge)
	{		
		string temp = PlayerPrefs.GetString(BADGES,string.Empty);
		// Empty entries are dropped, so with nothing stored the list starts empty.
		string[] tempAr = temp.Split(new char[] {DELIMETER}, StringSplitOptions.RemoveEmptyEntries);		
		
		List<string> badges = new List<string> (tempAr);
		
		// Duplicates are ignored, so the achievement unlock call runs only for a badge that is
		// new.
		if(!badges.Contains(badge))
		{
			badges.Add(badge);
			PlayGameServices.unlockAchievement(GameState.iphonetoAndroidMap.GetAndroidId(badge), true);
		}
		
		string newBadgeString = string.Empty;
		// Joins with trailing commas and then trims the last one, for example dryer and socks give
		// "dryer,socks". The list is never empty here, so the trim stays in range.
		badges.ForEach(delegate(string  b) {newBadgeString+=b+",";});
		//remove trailing comma.. not elegant
		newBadgeString = newBadgeString.Substring(0,newBadgeString.Length-1);
		
		PlayerPrefs.SetString(BADGES,newBadgeString);				
	}
	
	public static void CheckScoreForMedalsAndBadges()
	{
		// Each medal is checked on its own, so one score above the gold threshold grants bronze,
		// silver and gold in a single call. The achievement key is the part 6 name plus the medal
		// name, looked up through iphonetoAndroidMap.
		if(!HasLevelMedal(GetCurrentLevel(),MedalType.Bronze) && latestScore >= MedalThreshold(MedalType.Bronze))		
		{
			AquireMedal(GetCurrentLevel(),MedalType.Bronze);
			PlayGameServices.unlockAchievement(GameState.iphonetoAndroidMap.GetAndroidId(GetCurrentGamecenterLevel()+"Bronze"), true);
			
		}
		
		if(!HasLevelMedal(GetCurrentLevel(),MedalType.Silver) && latestScore >= MedalThreshold(MedalType.Silver))		
		{
			AquireMedal(GetCurrentLevel(),MedalType.Silver);
			PlayGameServices.unlockAchievement(GameState.iphonetoAndroidMap.GetAndroidId(GetCurrentGamecenterLevel()+"Silver"), true);
		}
		
		if(!HasLevelMedal(GetCurrentLevel(),MedalType.Gold) && latestScore >= MedalThreshold(MedalType.Gold))		
		{
			AquireMedal(GetCurrentLevel(),MedalType.Gold);
			PlayGameServices.unlockAchievement(GameState.iphonetoAndroidMap.GetAndroidId(GetCurrentGamecenterLevel()+"Gold"), true);
		}
		
		// IsEmptyString is null-safe, so it can be called even when latestBonus is null.
		if(latestBonus.IsEmptyString() == false)
		{
			AddBadge(latestBonus);
		}
		
		if(latestAll.IsEmptyString() == false)
		{
			AddBadge(latestAll);
		}
	}
		
	//relies on fact that medals are called in order
	public static void AquireMedal(string lvl, MedalType type)
	{
		// The threshold comes from the current level, not from lvl. Callers therefore pass the
		// current level. The medal is saved as the string "true".
		if(!HasLevelMedal(lvl,type) && latestScore >= MedalThreshold(type))
		{
			PlayerPrefs.SetString(lvl+type.ToString(),"true");
		}
	}
	
	
	public static bool HasLevelMedal(string lvl, MedalType type)
	{
		// A medal never saved reads as "false".
		return bool.Parse(PlayerPrefs.GetString(lvl+type.ToString(),"false"));
	}
	
	public static void UpdateLeaderboards()
	{
		long score = 0;
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			// Adds every level's best score into a long, and the total is submitted as one
			// leaderboard score.
			score += GetScore(enumInfo.ToString().Split(ENUMDELIM)[0]);
		}
		PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",score);
	}
		
	//all or bonus
	public static bool HasAll(string levelid)
	{				
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(levelid))
			{
				// HasAll tests the badge in part 1 of the enum name, and HasBonus tests the badge
				// in part 2.
				return Badges().Contains(enumInfo.ToString().Split(ENUMDELIM)[1]);
			}			
		}
		return false;		
	}
	
	//all or bonus, levelid =level (ie basement)
	public static bool HasBonus(string levelid)
	{
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(levelid))
			{
				return Badges().Contains(enumInfo.ToString().Split(ENUMDELIM)[2]);
			}			
		}
		return false;		
	}
	
	
	
	public static int MedalThreshold(string levelid, MedalType medal)
	{		
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(levelid))
			{		
				// The MedalType's numeric value is the index of the threshold part, which is
				// parsed as an int.
				return int.Parse(enumInfo.ToString().Split(ENUMDELIM)[(int)medal]);
			}
		}
		return 0;
		
	}
	
	public static int MedalThreshold(MedalType medal)
	{		
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(GetCurrentLevel()))
			{		
				return int.Parse(enumInfo.ToString().Split(ENUMDELIM)[(int)medal]);
			}
		}
		return 0;
		
	}
	
	public static string NextLevel()
	{
		//createa  ordered list of unlocked levels
		//lookup index current level+1th element
		//if null return same elevel
		string ret = GetCurrentLevel();
		List<string> unlocked = UnlockedLevels();		
		// IndexOf returns -1 when the current level is not unlocked, so the first unlocked level
		// is returned. With unlocked levels A and B and current B, there is no next level and B is
		// returned.
		int index = unlocked.IndexOf(ret);
		
		//make sure there is such an element
		if(unlocked.Count-1 >= (index+1) )
		{
			ret = unlocked[index+1];
		}
		
		return ret;
	}
	
	public static void SetNext()
	{	
		SetCurrentLevel(NextLevel());
	}
	
	//assumes order of levels
	public static int GetLevelNetworkId(string lvl)
	{
		// Returns the level's zero-based position in enum order, so the third entry gives 2. An
		// unknown level returns the total entry count.
		int id = 0;
		foreach(LevelInfo enumInfo in System.Enum.GetValues(typeof(LevelInfo)))
		{
			if(enumInfo.ToString().Split(ENUMDELIM)[0].Equals(lvl))
			{
				return id;
			}
			id++;			
		}
		return id;
	}
	
	public static List<string> GetHasAllBonusNetworkInfo(string lvl)
	{
		List<string> ret =  new List<string>();
		
		if(HasAll(lvl))
		{
			ret.Add("all");
		}
		
		if(HasBonus(lvl))
		{
			ret.Add("bonus");
		}		
		return ret;
	}
	
	public static void SetAudio(bool on)
	{
		// Stores "True" or "False". bool.Parse reads either back, and with nothing stored audio
		// counts as on.
		PlayerPrefs.SetString(AUDIO,on.ToString());
	}
	
	public static bool IsAudioEnabled()
	{		
		return bool.Parse(PlayerPrefs.GetString(AUDIO,"true"));
		
	}
	
}

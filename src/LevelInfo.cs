/*
 * Seven level entries valued 0 to 6; each name joins underscore-separated words and three
 * ascending numbers.
 */
using UnityEngine;

public enum LevelInfo {

	Basement_dryer_socks_1300_1400_1600_basement,
	StreetHockey_target_hydrant_1300_1400_1600_streetHockey,
	CommunityRink_pylon_coffee_1100_1300_1600_CommunityRink,
	Pond_fish_beaver_1300_1400_1600_Pond,
	JuniorArena_mask_goal_1200_1300_1400_JuniorArena,
	Arena_goldpuck_foamfinger_900_1000_1100_Arena,
	Store_store_hammer_1300_1500_1800_Store


}

/*
 * Tracks the score, shots used, puck icons, and counts of distinct scoring behaviors tagged "all"
 * or "bonus". Awake registers the instance in Static.ScoreBoard and resets GameState.latestScore.
 * UpdateScore publishes each new total there. LoadBonusData must sum the actors' totals before
 * UnlockBonus compares the counts against them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreBoard : MonoBehaviour {

	public int score = 0;
	public OTTextSprite text;
	public string numberFontId;
	public List<GameObject> puckIcons = new List<GameObject>();
	public static int max = 6;
	public int shots = 0;
	
	public List<ConditionalBehavior> scoredBehaviors = new List<ConditionalBehavior>();
	public int all;
	public int totalAll;
	public int totalBonus;
	public int bonus;

	// Use this for initialization
	void Awake () {
		GameState.latestScore = 0;
		Static.ScoreBoard = this;
	}
	void Start () {
		text.spriteContainer = Static.Fonts.GetFont(numberFontId);
		score = 0;
	}
	
	public bool ShotsMax {
		get { return shots == max; }
	}
	
	public void SetPucks(int pucks) {
		// For example, pucks = 4 gives limit 2, so two shots are consumed and the first two icons
		// hide. Six or more pucks consume nothing.
		int limit = max - pucks;
		
		for (int i = 0; i < limit; i++) {
			ConsumeShot();
		}
	}
	
	public void ConsumeShot() {
		
		shots++;
		
		if (shots > max) { shots = max; } // cap shots at 6 because there are 6 pucks
		// Every call hides icons 0 through shots-1, so puckIcons must hold at least max entries or
		// indexing throws.
		for (int j = 0; j < shots; j++) {
			puckIcons[j].GetComponent<Renderer>().enabled = false;
		}
	}
	
	public void UpdateScore(ConditionalBehavior behavior) {
		score += behavior.points;
		GameState.latestScore = score;
		text.text = score+"";
		
		// Points are added on every call, but each behavior instance counts toward all or bonus
		// only once. A badgeid containing both words raises both counts.
		if (!scoredBehaviors.Contains(behavior)) {
			scoredBehaviors.Add(behavior);
			if (behavior.badgeid.Contains("all")) {
				all++;
			}
			
			if (behavior.badgeid.Contains("bonus")) {
				bonus++;
			}
		}
	}
	
	public void LoadBonusData(List<Actor> actors) {
	
		// The totals are added to, never reset, so a second call doubles them.
		actors.ForEach(delegate(Actor a) {
			totalAll += a.all;
			totalBonus += a.bonus;
		});
		
	}
	
	public void UnlockBonus() {
		
		// With no actors loaded, both totals stay 0, so these checks pass at once.
		if (all == totalAll) {
			GameState.latestAll = GameState.GetAvailableBadges()[0];
		}
		
		if (bonus == totalBonus) {
			GameState.latestBonus = GameState.GetAvailableBadges()[1];
		}
		
	}
}

/*
 * Shows the result of the level just played. Awake fills in the score, medals, title and badges
 * from GameState, saves the score and wires the buttons, and Start then fades in. Replay, Next and
 * Escape fade to black before loading a scene, while the locker room button loads at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreScreen : MonoBehaviour {
	public ScreenFader fader;	
	public ToggleImage bronze, silver, gold;
	public List<ToggleImage> badges = new List<ToggleImage>();
	public OTTextSprite scoreText;
	public OTTextSprite titleText;
	public ButtonSprite replay, next, lockerroom;
	public bool pressed;
	bool backStarted = false;

	// Use this for initialization
	public void Awake () {
		fader = FindObjectOfType(typeof(ScreenFader)) as ScreenFader;
		
		lockerroom.Enabled(true);
		// All three buttons share pressed, so after any one of them is pressed the others do
		// nothing.
		lockerroom.action = delegate {
			if(!pressed){
				pressed = true;
				Application.LoadLevel("LockerRoom");				
			}
		};

		replay.Enabled(true);
		replay.action = delegate {
			if(!pressed){
				pressed = true;
				StartCoroutine(Replay());
			}
		};
		
		next.Enabled(true);
		next.action = delegate {
			if(!pressed){
				pressed = true;
				StartCoroutine(Next());
			}
		};

		scoreText.text = GameState.latestScore.ToString("#,##0");				

		GameState.SetScoreIfHighest(GameState.latestScore);

		gold.visible = true;
		silver.visible = true;
		bronze.visible = true;		
		
		bronze.on = false;
		silver.on = false;
		gold.on = false;
		
		// Each medal is tested on its own; with thresholds of 1,000, 2,000 and 3,000, a score of
		// 2,500 lights bronze and silver.
		if(GameState.latestScore >= GameState.MedalThreshold(MedalType.Gold)) gold.on = true;
		if(GameState.latestScore >= GameState.MedalThreshold(MedalType.Silver)) silver.on = true;
		if(GameState.latestScore >= GameState.MedalThreshold(MedalType.Bronze)) bronze.on = true;

		GameState.CheckScoreForMedalsAndBadges();

		GameState.UpdateLeaderboards();

		// Reaching the bronze threshold counts as completing the level.
		if(GameState.latestScore >= GameState.MedalThreshold(MedalType.Bronze))
		{
			titleText.text = "LEVEL COMPLETE!";
		}
		else 
		{
			titleText.text = "LEVEL INCOMPLETE! TRY AGAIN!";
		}

		// Update badge display.

		List<string> bl = new List<string>();
		// These two badge names from the latest play are the ones shown as won.
		bl.Add(GameState.latestAll);
		bl.Add(GameState.latestBonus);

		// Every badge starts hidden and off before SetBadges reveals the ones that apply.
		badges.ForEach(delegate(ToggleImage x) {
			x.visible = false;
			x.on = false;
		});

		List<string> availableBadges = GameState.GetAvailableBadges(GameState.GetCurrentLevel());

		SetBadges(bl, availableBadges);

		// The callback only logs, and the screen neither waits for the result nor reacts to it.
		WebServices.TrySetScore(delegate(bool worked) {
			Debug.Log("setting score");
			if(worked){
				Debug.Log("setting score");
			}
		});
		
	}

	public IEnumerator Start(){
		yield return fader.StartCoroutine(fader.FadeScreen(1.0f,0.0f,1.0f, Color.black, false, true));	
	}

	// Update is called once per frame
	public void Update ()
	{
		// If we get a esc click, act as if we pressed the back button
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}

	public void Back()
	{
		if(!backStarted)
		{
			backStarted = true;
			StartCoroutine(FadeBack());
		}
	}

	public IEnumerator FadeBack()
	{
		yield return fader.StartCoroutine(fader.FadeScreen(0.0f, 1.0f, 1.0f, Color.black, true, true));
		Application.LoadLevel("LockerRoom");
	}

	public IEnumerator Next()
	{
		// From the Store level, Next fades back to the locker room instead of loading Main.
		if(GameState.GetCurrentLevel() == "Store"){
			yield return StartCoroutine(FadeBack());
		} else {
			GameState.SetNext();
			yield return fader.StartCoroutine(fader.FadeScreen(0.0f, 1.0f, 1.0f, Color.black, true, true));
			Application.LoadLevel("Main");
		}
	}

	public IEnumerator Replay()
	{
		yield return fader.StartCoroutine(fader.FadeScreen(0.0f, 1.0f, 1.0f, Color.black, true, true));
		Application.LoadLevel("Main");
	}

	public void SetBadges(List<string> badgesWon, List<string> available)
	{
		badges.ForEach(delegate( ToggleImage b) {
			// A badge is matched by the text after its first underscore, so Badge_Speed matches
			// "Speed"; a name without an underscore throws here.
			if(available.Contains(b.name.Split('_')[1])){
				b.visible = true;
				b.on = false;
			}
		});
		

		// This pass runs second, so a badge that is both available and won ends up on.
		badges.ForEach(delegate( ToggleImage b) {
			if(badgesWon.Contains(b.name.Split('_')[1])){
				b.visible = true;
				b.on = true;
			}
		});
	}

}

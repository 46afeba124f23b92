/*
 * Runs the locker room menu. Awake wires each button to a handler and finds or creates a shared
 * screen fader, and Start fades in from black. Every scene change goes through FadeToStart, where
 * the fadeStarted flag lets only the first request fade out and load a level. Sign-in state is
 * read into the sign-in toggle every frame.
 */
using UnityEngine;
using System.Collections;

public class LockerRoom : MonoBehaviour {	
	public ButtonSprite playBtn;
	public ButtonSprite trophyRoom;
	public ButtonSprite achievements;
	public ButtonSprite leaderboards;
	public ButtonSprite levelselect;
	public ButtonSprite infoButton;
	public ToggleButton toggleButton;
	public ToggleButton tbtn;
	public ScreenFader prefab;
	public ScreenFader fader;
	bool fadeStarted = false;
	public ToggleButton signIn;

	// Use this for initialization
	public void Awake ()
	{
		// The fixed id stands in only until a real one is stored.
		if (GameState.GetUID().IsEmptyString()) GameState.SetUID("987654321023");
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		fader = FindObjectOfType(typeof(ScreenFader)) as ScreenFader;

		// A fader left from an earlier scene is reused, and the prefab is duplicated only when
		// none exists.
		if(fader == null) fader = prefab.Duplicate<ScreenFader>();
		
		if(!fader.IsFaded()) fader.SetOverlayColor(Color.black);

		playBtn.Enabled(true);
		trophyRoom.Enabled(true);
		achievements.Enabled(true);
		leaderboards.Enabled(true);
		levelselect.Enabled(true);
		infoButton.Enabled(true);


		tbtn.on = GameState.IsAudioEnabled();
		tbtn.action = SetAudio;
		playBtn.action = StartGame;
		trophyRoom.action = TrophyRoom;
		achievements.action = Achievements;
		leaderboards.action = Leaderboards;
		levelselect.action = StartGame;
		infoButton.action = Info;


		signIn.action = SignIn;
	}

	public void Update(){
		// Polled every frame so the toggle follows sign-in changes made outside this menu.
		signIn.on = PlayGameServices.isSignedIn();
	}

	/// <summary>
	/// The toggle's bool is ignored; each call flips the current sign-in state.
	/// </summary>
	public void SignIn(bool x){
		if(PlayGameServices.isSignedIn()){
			PlayGameServices.signOut();
		} else if(!PlayGameServices.isSignedIn()) {
			PlayGameServices.authenticate();
		}
	}

	public IEnumerator Start()
	{	
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		yield return fader.StartCoroutine(fader.FadeScreen(1.0f, 0.0f, 1.0f, Color.black, false, true));		
	}

	IEnumerator FadeToStart(string level)
	{			
		// A second press while a fade is under way does nothing, so the level is loaded once.
		if(!fadeStarted)
		{		
			fadeStarted = true;
			yield return fader.StartCoroutine(fader.FadeScreen(0.0f, 1.0f, 1.0f, Color.black, true, true));
			Application.LoadLevel(level);
		}
	}

	public void SetAudio(bool on){
		GameState.SetAudio(on);
	}

	public void StartGame()
	{	
		StartCoroutine(FadeToStart("LevelSelect"));	
	}

	/// <summary>
	/// Shows the contest terms alone; the form opens them at once when entered from here.
	/// </summary>
	public void Info()
	{
		// Records the scene the contest form was entered from before fading to it.
		ContestFormController.previousScene = "LockerRoom";
		StartCoroutine(FadeToStart("ContestForm"));
	}

	public void TrophyRoom()
	{
		StartCoroutine(FadeToStart("TrophyCase"));	
	}

	public void Achievements(){
		// Asks for sign-in first when needed, then requests the achievements view in the same
		// call.
		if(!PlayGameServices.isSignedIn())
			PlayGameServices.authenticate();
		PlayGameServices.showAchievements();
	}

	public void Leaderboards(){
		if(!PlayGameServices.isSignedIn())
			PlayGameServices.authenticate();
		PlayGameServices.showLeaderboards();
	}


}

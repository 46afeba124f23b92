/*
 * Runs a level's lifecycle around its actors. It fades music and screen in, gates player input
 * through PlayerReady, resets the actors between shots, and fades out before loading the next
 * scene. Actors are registered into a list and then indexed by name in InitScene. EndLevel and
 * Reset both wait until no actor reports a running action. The clickedback flag stops a second
 * exit from starting, whether it comes from the back button, Escape or the end-of-shots handoff.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class SceneControl : MonoBehaviour {
	
	public List<ResetableActor> actors = new List<ResetableActor>();
	/// <summary>
	/// Filled only by InitScene and read by ActorPosition, which throws for a name that was never
	/// added.
	/// </summary>
	public Dictionary<string, ResetableActor> actorMap = new Dictionary<string, ResetableActor>();
	public List<GameObject> worldColliders = new List<GameObject>();
	public Puck puck = null;
	
	private bool ready = false;
	public ScreenFader fader;
	
	public ButtonSprite back;
	public bool clickedback = false;
	
	public ScreenFader faderPrefab;
	
	public AudioSource music;

	
	public bool PlayerReady {
		get {
			return ready;
		}
		set {
			ready = value;
		}
	}
	
	bool calledHandoff = false;
	
	public void Awake() {
		ContestFormController.previousScene = "Main";
		back.Enabled(true);
		music = GetComponent<AudioSource>();
		// Starts silent; InitScene ramps the volume up with FadeMusic.
		music.volume = 0;
		fader = FindObjectOfType(typeof(ScreenFader)) as ScreenFader;
		back.action = () => { 
			if(!clickedback) { 
				clickedback = true; StartCoroutine(EndLevel("LockerRoom")); 
			} 
		};					
	}
	
	public void Update() {
		if(!clickedback && Input.GetKeyDown(KeyCode.Escape)) {
			clickedback = true; StartCoroutine(EndLevel("LockerRoom"));
		}
	}
	
	public IEnumerator InitScene() {
		// Keys are actor names, so two actors with the same name, or a second InitScene call, make
		// Add throw.
		actors.ForEach( a => { a.SetCentre(); actorMap.Add(a.name, a);} );
		if(Static.SoundBank.soundMap.ContainsKey("ambiance")) {
			music.clip = Static.SoundBank.soundMap["ambiance"];
		}
		if(music.clip!=null && GameState.IsAudioEnabled()) {
			music.Play();
		}
		yield return StartCoroutine(FadeMusic(0,1,0.3f));
		if(fader!=null) {
			yield return fader.StartCoroutine(fader.FadeScreen(1,0,0.2f,Color.black,false,true));
		} 
	}
	
	public bool ActionStillRunning() {
		foreach(ResetableActor actor in actors) {
			if(actor.ActionRunning) {
				return true;
			}
		}
		return false;
	}
	
	public Vector3 ActorPosition(string actname) {
		return actorMap[actname].TargetCentre;
	}
	
	public IEnumerator FadeMusic(float start, float end, float duration) {
		float speed = 1f / duration;
		// Example: a duration of 0.5 gives speed 2, so t reaches 1 after about half a second of
		// frame time. The loop stops before t equals 1, which is why the volume is then set to
		// end. A duration of zero makes speed infinite, so the body runs once and the volume jumps
		// to end.
		for(float t = 0f; t < 1; t += Time.deltaTime * speed) {
			music.volume = Mathf.Lerp(start, end, t);
			yield return null;
		} 
		music.volume = end;
	}

	public IEnumerator DelayReady() {
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		PlayerReady = true;
	}
	
	public void RegisterActor(ResetableActor actor) {
		if(!actors.Contains(actor)) {
			actors.Add(actor);
		}
	}	
	
	public IEnumerator EndLevel(string scenename) {
		// Waits until no actor reports ActionRunning before fading out.
		while(ActionStillRunning()) {
			yield return null;
		}
		// Not awaited: the music fade lasts 2 seconds, so it is still running when the 1-second
		// screen fade ends and the load begins.
		StartCoroutine(FadeMusic(1,0,2f));
		yield return StartCoroutine(fader.FadeScreen(0,1,1f,Color.black,true,true));
		KillRenderers();
		Static.SceneLoader.UnloadAssets();
		Application.LoadLevel(scenename);
	}
	
	public void KillRenderers() {
		MeshRenderer[] renderers = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
		foreach(MeshRenderer mr in renderers) {
			mr.enabled = false;
		}			
	}
	
	IEnumerator HandOff() { 
		// Runs at most once, and not at all if a back or Escape exit has already begun; setting
		// clickedback also blocks those exits later.
		if(calledHandoff || clickedback) { yield break; }
		calledHandoff = true;
		clickedback = true;
		Static.ScoreBoard.UnlockBonus();
		// The next scene is the contest form or the score screen, as GameState decides.
		StartCoroutine(EndLevel(GameState.ShouldShowForm() ? "ContestForm" : "ScoreScreen")); 
	}
	
	public IEnumerator Reset() {
		// While shots remain, the actors are reset behind a white fade with input disabled. Once
		// ShotsMax is set, the level hands off instead.
		if( !Static.ScoreBoard.ShotsMax ) {		
			while(ActionStillRunning()) {
				yield return null;
			}
			PlayerReady = false; 
			yield return fader.StartCoroutine(fader.FadeScreen(0,1,1f,Color.white,true,false));
			yield return new WaitForSeconds(1);
			actors.ForEach( a => { a.Reset(); } );
			yield return fader.StartCoroutine(fader.FadeScreen(1,0,1f,Color.white,false,false));
			PlayerReady = true;
		}
		else {
			StartCoroutine(HandOff());
		}
	}		
}

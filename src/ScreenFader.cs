/*
 * Keeps a full-screen overlay and a loading throbber alive across scene loads. Awake centers the
 * object, makes it persist, and hides the overlay fully transparent. FadeScreen is a coroutine
 * that lerps the alpha of both the overlay and the throbber from start to end. A fade from 0 with
 * loading set shows the throbber, and any fade ending at 0 hides it.
 */
using UnityEngine;
using System.Collections;

public class ScreenFader : MonoBehaviour {

	public GUITexture fadeOverlay;
	public Throbber throbber;

	// Use this for initialization
	public void Awake () { 
		// GUITexture positions are in viewport units, so 0.5,0.5 is the screen center. Update then
		// offsets the inset by half the screen, for example (-400,-300,800,600) on 800x600.
		transform.position = new Vector3(0.5f,0.5f,0);
		GameObject.DontDestroyOnLoad(this);
		fadeOverlay.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		fadeOverlay.enabled = false;
	}
	
	// Update is called once per frame
	public void Update () {
		fadeOverlay.pixelInset = new Rect(-Screen.width/2f, -Screen.height/2f, Screen.width, Screen.height);
	}
	
	public void StartThrobber() {
		throbber.showing = true;
		throbber.StartCoroutine(throbber.PlayAnim());
		throbber.guiTexture.enabled = true;
	}
	
	public void StopThrobber() {
		throbber.showing = false;
		throbber.guiTexture.enabled = false;
		throbber.guiTexture.texture = null;
		throbber.StopCoroutine("PlayAnim");
	}
	
	public IEnumerator FadeScreen(float start, float end, float duration, Color fadeColor, bool enabledAfter, bool loading) {
		if (start == 0.0f && loading) {
			StartThrobber();
		}
		
		fadeOverlay.enabled = true;
		// The color's alpha is replaced on the first loop pass, so only its RGB matters.
		fadeOverlay.color = fadeColor;
		
		 // t advances by deltaTime/duration each frame, so a duration of 2 spreads the fade over
		 // about two seconds.
		 float speed = 1.0f / duration;
		 
		 for (float t=0.0f; t < 1.0f; t+= Time.deltaTime * speed) {
			Color newColor = fadeOverlay.color;
			fadeOverlay.color = new Color(newColor.r,newColor.g,newColor.b, Mathf.Lerp(start, end, t));
			throbber.guiTexture.color = new Color(
				throbber.guiTexture.color.r, 
				throbber.guiTexture.color.g, 
				throbber.guiTexture.color.b, 
				Mathf.Lerp(start, end, t));
			
			yield return null;
		 }
		 
		// enabledAfter decides whether the overlay stays drawn once the loop ends.
		fadeOverlay.enabled = enabledAfter;
		
		if (Mathf.Approximately(end, 0.0f)) { 
			StopThrobber();
		}
	}
	
	public void SetOverlayColor(Color c){
		fadeOverlay.enabled = true;
		fadeOverlay.color = c;
	}
	
	public bool IsFaded() {
		// A fully opaque overlay counts as faded, with a float-tolerant comparison.
		return Mathf.Approximately(fadeOverlay.color.a, 1.0f);
	}
}

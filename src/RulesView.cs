/*
 * Shows terms text from four text resources in a screen-sized IMGUI window, with a button that
 * loads the LockerRoom scene. Awake finds the scene's ScreenFader and reads the four resources.
 * Start sizes the window to the screen, waits for a one-second fade from black, and only then sets
 * windowRect. OnGUI draws the window on every GUI pass through TermsOfServiceWindow.
 */
using UnityEngine;
using System.Collections;

public class RulesView : MonoBehaviour {
	
	
	public GUISkin skin;
	
	public string termsPage1 = string.Empty;
	public string termsPage2 = string.Empty;
	public string termsPage3 = string.Empty;
	public string termsPage4 = string.Empty;
	
	private Vector2 scrollPosition;
	private ScreenFader fader;
	private float scrollOffset = 20;
	private float barWidth = 77;
	private float heightoffset = 100;
	
	private Rect windowRect;
	private float width = 700;
	private float height = 500;
		
	public void Awake () {
		fader = FindObjectOfType(typeof(ScreenFader)) as ScreenFader;
		
		// Resources.Load returns null when a resource is missing, and the later .text read then
		// throws.
		TextAsset termsChunk1 = (TextAsset)Resources.Load("termschunk1", typeof(TextAsset));
		TextAsset termsChunk2 = (TextAsset)Resources.Load("termschunk2", typeof(TextAsset));
		TextAsset termsChunk3 = (TextAsset)Resources.Load("termschunk3", typeof(TextAsset));
		TextAsset termsChunk4 = (TextAsset)Resources.Load("termschunk4", typeof(TextAsset));
		
		termsPage1 = termsChunk1.text;
		termsPage2 = termsChunk2.text;
		termsPage3 = termsChunk3.text;
		termsPage4 = termsChunk4.text;
	}
	
	public IEnumerator Start(){
		width = Screen.width;
		height = Screen.height;
		heightoffset = 100;
		barWidth = 77;
		scrollOffset = 20;
		
		// The overlay fades from opaque black to clear and is disabled afterwards. Because start
		// is 1, FadeScreen does not start the throbber, and ending at 0 stops it.
		yield return fader.StartCoroutine(fader.FadeScreen(1.0f, 0.0f, 1.0f, Color.black, false, true));
		
		// Until the fade ends, windowRect is a zero Rect. Since width and height equal the screen,
		// a 1024x768 screen gives x = 512 - 512 = 0, so the window covers the whole screen.
		windowRect = new Rect(Screen.width/2 - width/2, Screen.height/2 - height/2, width, height);
		
	} 
	
	public void OnGUI() {
		GUI.skin = skin;
		// IMGUI needs the returned rect assigned back so the window's position carries over to the
		// next frame.
		windowRect = GUI.Window(0, windowRect, TermsOfServiceWindow, "");
	}
	
	void TermsOfServiceWindow(int windowID) {
		
		GUILayout.BeginVertical(GUILayout.Width(width), GUILayout.Height (height));
		
		// The scroll view is 20 narrower and 100 shorter than the window, and the labels lose
		// another 77. On 1024x768 that gives a 1004x668 view with 927-wide labels, leaving room
		// for the scrollbar and the button row.
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(width - scrollOffset), GUILayout.Height(height - heightoffset));
		GUILayout.Label(this.termsPage1, "TermsText", GUILayout.Width (this.width - scrollOffset - this.barWidth));
		GUILayout.Label(this.termsPage2, "TermsText", GUILayout.Width (this.width - scrollOffset - this.barWidth));
		GUILayout.Label(this.termsPage3, "TermsText", GUILayout.Width (this.width - scrollOffset - this.barWidth));
		GUILayout.Label(this.termsPage4, "TermsText", GUILayout.Width (this.width - scrollOffset - this.barWidth));
		GUILayout.EndScrollView();
		
		GUILayout.Space (15);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// "OkButton" and "TermsText" are style names looked up in the assigned skin.
		if (GUILayout.Button("Back To LockerRoom","OkButton")) {
			Application.LoadLevel("LockerRoom");
		}
		GUILayout.Space (75);
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical ();
	}
}

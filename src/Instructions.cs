/*
 * The start button only arms a flag, and the next left mouse release then starts the scene
 * controller's ready coroutine and destroys this screen.
 */
using UnityEngine;

public class Instructions : MonoBehaviour {

	public OTTextSprite header;
	public ButtonSprite startBtn;
	public string headerFontId;
	public bool clicked;

	public void Awake(){
		startBtn.action = StartAction;
		startBtn.Enabled(true);
	}

	public void Start(){
		header.spriteContainer = Static.Fonts.GetFont(headerFontId);
	}

	public void StartAction(){
		clicked = true;
	}

	public void Update(){
		if(Input.GetMouseButtonUp(0) && clicked){			
			// The coroutine runs on the scene controller, so it outlives the Destroy below.
			Static.SceneCtrl.StartCoroutine(Static.SceneCtrl.DelayReady());
			Destroy(gameObject);	
		}
	}

	public void SetHeaderText(string text){
		header.text = text.ToUpper();
	}

}

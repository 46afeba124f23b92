/*
 * Turns left mouse presses and releases into MouseDown and MouseUp calls on the button under the
 * cursor. In any frame with a press or a release, it casts a ray from the main camera through the
 * cursor and forwards the event to the object of the first collider hit.
 */
using UnityEngine;

public class SceneClicks : MonoBehaviour {
	
	public SceneClicks() {}

	public Vector3 PositionAtDepth {
		get {
			return new Vector3(Input.mousePosition.x, Input.mousePosition.y, Mathf.Infinity);		
		}
	}
	
	public void Update() {
		
		if(Input.GetMouseButtonDown(0)) {
			Ray mouseRay = Camera.main.ScreenPointToRay(PositionAtDepth);
			RaycastHit buttonHit; 
			if(Physics.Raycast(mouseRay.origin, mouseRay.direction, out buttonHit)) {
				ButtonSprite bs = buttonHit.collider.gameObject.GetComponent<ButtonSprite>();
				// An object carrying both a ButtonSprite and a ToggleButton gets the event on
				// both.
				if(bs!=null) { 
					bs.MouseDown(); 
				}
				ToggleButton tb = buttonHit.collider.gameObject.GetComponent<ToggleButton>(); 
				if(tb!=null) { 
					tb.MouseDown(); 				
				}
			}		
		}
		// Press and release are raycast separately, so a release over a different object goes to
		// that object rather than to the one that was pressed.
		if(Input.GetMouseButtonUp(0)) {
			Ray mouseRay = Camera.main.ScreenPointToRay(PositionAtDepth);
			RaycastHit buttonHit; 
			if(Physics.Raycast(mouseRay.origin, mouseRay.direction, out buttonHit)) {
				ButtonSprite bs = buttonHit.collider.gameObject.GetComponent<ButtonSprite>();
				if(bs!=null) { 
					bs.MouseUp(); 
				}
				ToggleButton tb = buttonHit.collider.gameObject.GetComponent<ToggleButton>(); 
				if(tb!=null) { 
					tb.MouseUp(); 
				}
			}		
		}				
	}
}

/*
 * Shows the on or off sprite according to on each frame, and hides both when visible is false.
 */
using UnityEngine;

public class ToggleImage : MonoBehaviour {

	public OTSprite on_state;
	public OTSprite off_state;
	public bool on = false;
	public bool visible = false;
			
	// Update is called once per frame
	public void Update () {
		if (on) {
			on_state.GetComponent<Renderer>().enabled = true;
			off_state.GetComponent<Renderer>().enabled = false;
		} else {
			on_state.GetComponent<Renderer>().enabled = false;
			off_state.GetComponent<Renderer>().enabled = true;
		}
		
		// This check runs after the on/off choice so that visible = false overrides it in the same
		// frame.
		if (!visible) {
			on_state.GetComponent<Renderer>().enabled = false;
			off_state.GetComponent<Renderer>().enabled = false;
		}
	}
}

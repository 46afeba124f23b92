/*
 * Shows one of two sprites according to on, and reports clicks through the action callback.
 */
using UnityEngine;
using System;

public class ToggleButton : MonoBehaviour {

	public OTSprite on_state;
	public OTSprite off_state;
	public Action<bool> action;
	public bool on = false;
	public bool dontSetSelf = false;
	
	// Update is called once per frame
	public void Update () {
		if (on) {
			on_state.GetComponent<Renderer>().enabled = true;
			off_state.GetComponent<Renderer>().enabled = false;
		} else {
			on_state.GetComponent<Renderer>().enabled = false;
			off_state.GetComponent<Renderer>().enabled = true;
		}
	}

	public void MouseUp() {
		// Normally the button flips itself and reports the new state. With dontSetSelf set, it
		// reports the current state unchanged, even when the component is disabled, so the owner
		// must set on.
		if (enabled && !dontSetSelf) {
			on = !on;
			if (action != null) {
				action(on);
			}
		} else if (dontSetSelf && action != null) {
			action(on);
		}
	}
	
	public void MouseDown() {
	}
}

/*
 * Runs the assigned action when pressed down, ignoring releases.
 */
using UnityEngine;
using System;

public class ClickListner : MonoBehaviour {

	public Action action;

	void OnPress (bool isPressed)
	{
		if(isPressed) action();
	}
}

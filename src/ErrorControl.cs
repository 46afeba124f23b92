/*
 * Hides the panel at start; OK waits 0.3 seconds, re-enables the form fields, then hides it.
 */
using UnityEngine;
using System.Collections;

public class ErrorControl : MonoBehaviour {



	public UIAction ok;
	public ContestFormController controller;

	// Use this for initialization
	public void Start () {
		gameObject.SetActive(false);
		ok.action = delegate {
			StartCoroutine(Ok());
		};
	}

	public IEnumerator Ok(){
		yield return new WaitForSeconds(0.3f);
		controller.FieldsEnabled(true);
		gameObject.SetActive(false);
	}
}

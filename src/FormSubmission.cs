/*
 * Receives press events but does nothing with them.
 */
using UnityEngine;


public class FormSubmission:MonoBehaviour {
    public ContestFormController controller;


    public void OnPress(bool pressed) {
        if (pressed) {
        }
    }



}

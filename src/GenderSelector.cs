/*
 * Each frame it writes "M" or "F" into the text input, checking male first; with neither toggle
 * on, the value is kept.
 */
using UnityEngine;

public class GenderSelector:MonoBehaviour {

    public UIToggle male;
    public UIToggle female;
    public UIToggle other;

    public CustomTextInput textInput;

    public void Awake() { 
    
    }

    public void Update() {
        if (male.value) {
            textInput.Value = "M";
        } else if (female.value) {
            textInput.Value = "F";
        }
    }
}

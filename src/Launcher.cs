/*
 * On press, locks the form and opens a date picker under anchor, seeded from the child label when
 * it has text; the picker later writes its result back to that label.
 */
using UnityEngine;

public class Launcher : MonoBehaviour {

    public ContestFormController controller;
    public GameObject datePickerPrefab;
    public Transform anchor;
   

    public void OnPress(bool pressed) {
        if (pressed) {
            controller.FieldsEnabled(false);

            var prefab = (GameObject)Instantiate(datePickerPrefab);
            prefab.transform.parent = this.anchor.transform;
            prefab.transform.position = this.anchor.position;
            prefab.transform.localScale = Vector3.one;
            var datePicker = prefab.GetComponent<DatePicker>();
            var label = GetComponentInChildren<UILabel>();
            if (label.text != null && label.text != string.Empty) {
                datePicker.SetFromString(label.text);
            }
          datePicker.controllingWidget = label;
          

            // SetDepth reads controllingWidget, so the label must be assigned first.
            datePicker.SetDepth();

            datePicker.controller = controller;


        }
    }



}

/*
 * Opens the terms popup under anchor, from its launch action or from
 * ContestFormController.ShowTerms, locking the form first and passing on the toggle and
 * controller.
 */
using UnityEngine;

public class TermsLauncher : MonoBehaviour {

    public UIAction launch;
    public UIToggle toggle;
    public ContestFormController controller;
    public GameObject termsOfService;
    public Transform anchor;
   

    public void Start() {
        // Launch needs nothing from Start, so it can be called before this runs.
        launch.action = () => Launch();
        
    }
    public void Launch() {
        controller.FieldsEnabled(false);

        var prefab = (GameObject)Instantiate(termsOfService);
        prefab.transform.parent = this.anchor.transform;
        prefab.transform.position = this.anchor.position;
        prefab.transform.localScale = Vector3.one;
        var termsController = prefab.GetComponent<TermsOfService>();
        termsController.toggle = toggle;
        termsController.SetDepth();
        termsController.controller = controller;

    }

}

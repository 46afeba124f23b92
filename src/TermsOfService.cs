/*
 * Runs a terms screen in one of two modes, chosen from the static previous scene. When that scene
 * is LockerRoom, only a back button and Escape are offered, and both reload LockerRoom. Otherwise
 * the agree and disagree buttons set the toggle to true or false, re-enable the contest form's
 * fields and destroy the screen.
 */
using UnityEngine;
using System.Linq;

public class TermsOfService : MonoBehaviour
{
    public ContestFormController controller;
    public UIAction ok;
    public UIAction nok;
    public UIToggle toggle;

    public UIAction goBack;
    private int depthAdd;

    public GameObject agree;
    public GameObject disagree;
    public GameObject backButton;

    public void Update()
    {
        if (ContestFormController.previousScene == "LockerRoom" && Input.GetKeyDown(KeyCode.Escape))
        {
            BackToLockerRoom();
        }
    }

	// Use this for initialization
    public void Start()
    {
        if (ContestFormController.previousScene == "LockerRoom")
        {
            backButton.SetActive(true);
            agree.SetActive(false);
            disagree.SetActive(false);

            goBack.action = () =>
            {
                BackToLockerRoom();
            };
        }
        else
        {
            backButton.SetActive(false);
            ok.action = () =>
            {
                toggle.value = true;
                Back();
            };
            nok.action = () =>
            {
                toggle.value = false;
                Back();
            };

        }
    }
    
    public void SetDepth()
    {
        int highestDepth = 0;
        toggle.GetComponentsInChildren<UIWidget>().ToList().ForEach(w =>
        {
            if (w.depth > highestDepth)
            {
                highestDepth = w.depth;
            }
        });

        // The offset places this screen's widgets above every widget under the toggle; for
        // example, a highest depth of 5 gives 8, so a widget at depth 2 becomes 10.
        depthAdd = highestDepth + 3;

        GetComponentsInChildren<UIWidget>().ToList().ForEach(w =>
        {
            w.depth += depthAdd;

        });

    }

    public void BackToLockerRoom()
    {
        Application.LoadLevel("LockerRoom");
    }

    public void Back()
    {
        controller.FieldsEnabled(true);
        // Destroys the whole screen object, its buttons included.
        Destroy(gameObject);
    }
}

/*
 * Scrolls a strip of case cards sideways with the left and right buttons, keeping the scroll
 * position in casePtr. A button press turns off both arrows and tweens this object 257 units. The
 * tween's completion callback then updates casePtr and turns back on only the arrows that are not
 * at an edge. Escape or the back button fades the screen out once, then loads LockerRoom.
 */
using UnityEngine;
using System.Collections;

public class CaseSlider : MonoBehaviour {

    public ButtonSprite leftBtn;
    public ButtonSprite rightBtn;
    public ButtonSprite back;
    public ScreenFader fader;


    private bool clicked;
    /// <summary>
    /// Scroll position, from 0 up to caseCount - 3; with caseCount 7 that is 0 to 4.
    /// </summary>
    private int casePtr;
    private int caseCount = 7;
    /// <summary>
    /// Set by the first Back call, so Escape and the back button cannot start a second fade and
    /// level load.
    /// </summary>
    private bool backStarted = false;

    public void Awake()
    {
        fader = FindObjectOfType(typeof(ScreenFader)) as ScreenFader;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Back();
    }

    public void DisableButtons(bool disable)
    {
        rightBtn.Enabled(!disable);
        leftBtn.Enabled(!disable);
    }

	// Use this for initialization
    public IEnumerator Start() {
        leftBtn.Enabled(true);
        rightBtn.Enabled(true);
        back.Enabled(true);
        leftBtn.action = LeftEffect;
        rightBtn.action = RightEffect;
        back.action = Back;
        TryDisableOnEdges();
        if (fader != null)
            yield return fader.StartCoroutine(fader.FadeScreen(1, 0, 1, Color.black, false, true));
	}

    void LeftComplete()
    {
        DisableButtons(false);
        ++casePtr;
        TryDisableOnEdges();
    }

    void RightComplete()
    {
        DisableButtons(false);
        --casePtr;
        TryDisableOnEdges();
    }

    void TryDisableOnEdges()
    {
        // Right is off at position 0 and left at caseCount - 3, so after four left moves casePtr
        // is 4 and only right works.
        rightBtn.Enabled(casePtr != 0);
        leftBtn.Enabled(casePtr != caseCount - 3);
    }



    public void LeftEffect()
    {
        DisableButtons(true);
        // The onComplete string must match the LeftComplete method name; arrows stay off until it
        // runs.
        iTween.MoveBy(gameObject, iTween.Hash("x", -257, "easeType", "easeOutBounce", "loopType", "none", "onComplete", "LeftComplete"));
    }

    public void RightEffect()
    {
        DisableButtons(true);
        iTween.MoveBy(gameObject, iTween.Hash("x", 257, "easeType", "easeOutBounce", "loopType", "none", "onComplete", "RightComplete"));
    }

    IEnumerator FadeBack()
    {
        yield return fader.StartCoroutine(fader.FadeScreen(0, 1, 2, Color.black, true, true));
        Application.LoadLevel("LockerRoom");
    }

    public void Back()
    {
        if (!backStarted)
        {
            backStarted = true;
            StartCoroutine(FadeBack());
        }
    }
}

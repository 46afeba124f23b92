/*
 * Runs the level-select screen. Arrow buttons slide the card strip by 257 units with iTween, card
 * buttons start a level, and Back or Escape returns to the locker room. lvlPointer tracks the
 * strip's position, and arrows and cards are locked while a slide runs. Repeat level or back
 * requests are ignored once one starts, and each transition fades the screen before loading the
 * next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slider : MonoBehaviour
{
    public ButtonSprite rightBtn;
    public ButtonSprite leftBtn;
    public ButtonSprite back;
    private bool clicked;
    public ScreenFader fader;
    public ScreenFader prefab;
    public List<LevelCard> levels = new List<LevelCard>();
    public int lvlPointer;
    private bool backStarted = false;
	
    public void Awake()
    {
        lvlPointer = 0;
        fader = FindObjectOfType(typeof (ScreenFader)) as ScreenFader;
        // Each card's button starts that level, but only until one has been clicked, so repeated
        // taps cannot start a second load.
        levels.ForEach(l => l.selectBtn.action = () =>
                                                  {
                                                      if (!clicked)
                                                      {
                                                          StartCoroutine(SetSelectedLevel(l.name));
                                                      }
                                                  });
    }

    public void DisableButtons(bool disable)
    {
        rightBtn.Enabled(!disable);
        leftBtn.Enabled(!disable);

        // Card buttons are blocked by turning off their colliders; the back button is left active.
        levels.ForEach(l => l.GetComponentInChildren<ButtonSprite>().GetComponent<BoxCollider>().enabled = !disable);
    }

    public IEnumerator Start()
    {
        rightBtn.Enabled(true);
        leftBtn.Enabled(true);
        back.Enabled(true);

        rightBtn.action = RightEffect;
        leftBtn.action = LeftEffect;
        back.action = Back;
        TryDisableOnEdges();

        yield return fader.StartCoroutine(fader.FadeScreen(1f, 0f, 1f, Color.black, false, true));
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    /// <summary>
    /// iTween calls this by name when the leftward slide ends. Enabling all buttons first and then
    /// checking the edges is the order that keeps an edge arrow off.
    /// </summary>
    private void LeftComplete()
    {
        DisableButtons(false);
        lvlPointer++;
        TryDisableOnEdges();
    }

    private void RightComplete()
    {
        DisableButtons(false);
        lvlPointer--;
        TryDisableOnEdges();
    }

    private void TryDisableOnEdges()
    {
        rightBtn.Enabled(lvlPointer != 0);
        // The pointer runs from 0 to Count - 3. With 8 cards, the right arrow is off at 0 and the
        // left at 5.
        leftBtn.Enabled(lvlPointer != (levels.Count - 3));
    }

    public void LeftEffect()
    {
        DisableButtons(true);
        iTween.MoveBy(gameObject, iTween.Hash("x", -257, "easeType", "easeOutBounce", "loopType", "none", "onComplete",
                                              "LeftComplete"));
    }

    public void RightEffect()
    {
        DisableButtons(true);
        iTween.MoveBy(gameObject, iTween.Hash("x", 257, "easeType", "easeOutBounce", "loopType", "none", "onComplete",
                                              "RightComplete"));
    }

    private IEnumerator FadeBack()
    {
        yield return fader.StartCoroutine(fader.FadeScreen(0f, 1f, 2f, Color.black, true, true));
        
        Application.LoadLevel("LockerRoom");
        yield break;
    }

    /// <summary>
    /// The flag ensures only one fade and load starts even if Escape and the button both fire.
    /// </summary>
    public void Back()
    {
        if (!backStarted)
        {
            backStarted = true;
            StartCoroutine(FadeBack());
        }
    }


    public IEnumerator SetSelectedLevel(string level)
    {
        // we've started a level - flag on so all card button / touches do not click repeatedly
        clicked = true;
        
        // adjust static ref to level required
        GameState.SetCurrentLevel(level);
        yield return fader.StartCoroutine(fader.FadeScreen(0f, 1f, 2f, Color.black, true, true));
        
        // start
        Application.LoadLevel("Main");
        
        yield break;
    }
}

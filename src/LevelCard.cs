using System;
using UnityEngine;

/// <summary>
/// Level-select card showing unlock state, score and medal toggles for the level named by this
/// object.
/// </summary>
public class LevelCard : MonoBehaviour
{
    public ButtonSprite selectBtn;
    public GameObject infoPanels;
    public OTTextSprite scoreText; 

    public ToggleImage gold;
    public ToggleImage silver;
    public ToggleImage bronze;
    public ToggleImage all;
    public ToggleImage bonus; 

    public SceneData data;
	
    public void Start()
    {
        ShowStatus();
       
    }

    /// <summary>
    /// Returns true if this card is not yet scored (no medals ) and is currently just an unlocked level 
    /// </summary>
    public bool CleanSlate
    {
        get
        {
            
            
            // A zero stored score counts as unplayed.
            return  GameState.GetScore(name) == 0;
        }
    }

    /// <summary>
    /// Determine according to user records which status to display for the card 
    /// </summary>
    public void ShowStatus()
    {
        gold.visible = false;
        silver.visible = false;
        bronze.visible = false;
        all.visible = false;
        bonus.visible = false;
        
        bool unlocked = false;
        int score = 0;

        // is this particular level unlocked?
        var levels = GameState.UnlockedLevels();
        unlocked = levels.Contains(name);

        // get score if exists 
        score = GameState.GetScore(name);

        ShowEnabled(unlocked);
  
        // if unlocked show medal indicator after determining which ones are lit up (0 score, not unlocked)
        if ( unlocked && !CleanSlate )
        {
            // show all collected badges 
            gold.visible = true;
            silver.visible = true;
            bronze.visible = true;
            all.visible = true;
            bonus.visible = true;
            
            // show score and activate according to score and medal threshold vs current score for this level
            scoreText.text = GameState.GetScore(name).ToString("#,##0");
            gold.on = (score >= GameState.MedalThreshold(name, MedalType.Gold));
            silver.on = (score >= GameState.MedalThreshold(name, MedalType.Silver));
            bronze.on = (score >= GameState.MedalThreshold(name, MedalType.Bronze));
            all.on = GameState.HasAll(name);
            bonus.on = GameState.HasBonus(name);
        }
    }

    private void ShowEnabled(bool e)
    {
        selectBtn.Enabled(e);
		
		// Unplayed levels hide the info panels even when unlocked.
		if (CleanSlate)
		{
			Renderer[] components = infoPanels.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in components)
            {
                r.enabled = false;
            } // foreach
		}
		else
		{
			Renderer[] components = infoPanels.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in components)
			{
				r.enabled = e;
			} // foreach
		}
    }
}

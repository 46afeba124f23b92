using UnityEngine;

/// <summary>
/// Shows the medals and badges earned on a level card
/// </summary>
public class CaseCard : MonoBehaviour {

    public ToggleImage all;
    public ToggleImage bonus;
    public ToggleImage gold;
    public ToggleImage bronze;
    public ToggleImage silver;
    // Use this for initialization
    public void Start()
    {
        // Every lookup is keyed by this GameObject's name, so the card must be named after its
        // level.
        int score = GameState.GetScore(this.name);
        // Each medal is tested separately, so a gold score also lights silver and bronze when
        // their thresholds are lower.
        gold.on = score >= GameState.MedalThreshold(this.name, MedalType.Gold);
        silver.on = score >= GameState.MedalThreshold(this.name, MedalType.Silver);
        bronze.on = score >= GameState.MedalThreshold(this.name, MedalType.Bronze);
        all.on = GameState.HasAll(this.name);
        bonus.on = GameState.HasBonus(this.name);
    }
}

using UnityEngine;

public class MedalPanel : MonoBehaviour {
	
	public OTTextSprite goldText;
	public OTTextSprite silverText;
	public OTTextSprite bronzeText;
	
	// Use this for initialization
	void Awake () {			
		// "#,##0" adds group separators and no decimals, e.g. 12500 shows as 12,500.
		goldText.text = GameState.MedalThreshold(MedalType.Gold).ToString("#,##0");
		silverText.text = GameState.MedalThreshold(MedalType.Silver).ToString("#,##0");
		bronzeText.text = GameState.MedalThreshold(MedalType.Bronze).ToString("#,##0");
	}
	
	void Start () {
	}
	
	// Update is called once per frame	
	void Update () {		
    }
}

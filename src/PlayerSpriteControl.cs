using UnityEngine;

public class PlayerSpriteControl : MonoBehaviour {
	
	public OTAnimatingSprite sprite;
	
	// Use this for initialization
	public void Awake () {
		sprite = GetComponent<OTAnimatingSprite>();
	}
	
	public void Start () {
		sprite.looping = false;
		sprite.Stop();
		sprite.PlayLoop("stateIdle");
	}
	
	// Update is called once per frame
	public void Update () {
		if (Input.GetMouseButtonUp(0)) {
			sprite.Stop();
			// Stop first so a click restarts the action mid-animation. Afterwards it loops
			// stateRest rather than stateIdle.
			sprite.PlayOnce("stateAction", delegate() { sprite.PlayLoop("stateRest"); });
		}
	}
}

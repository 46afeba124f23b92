/*
 * Asset holding shared references to two Puck objects, a score board and instructions.
 */
using UnityEngine;

public class GlobalAssets : ScriptableObject {

	public Puck ball;
	public Puck puck;
	public GameObject scoreBoard;
	public GameObject instructions;

}

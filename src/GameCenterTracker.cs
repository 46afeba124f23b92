/*
 * Logs the outcome of achievement reports, using different prefixes for success and failure.
 */
using UnityEngine;

public class GameCenterTracker : MonoBehaviour {
	void Start () {
	}

	void ReportAchievementSucceeded(string message) {
		Debug.Log ("Achievement Report Succeeded: " + message);
	}

	void ReportAchievementFailed(string message) {	
		Debug.Log ("Achievement Report Failed: " + message);
	}
}

using UnityEngine;

/// <summary>
/// The range's score. A score above the best in "scorePref" is kept there, and
/// "scoreMustBeLoaded" flags it for Leaderboard to report.
/// </summary>
public class ScoreController : MonoBehaviour {
	public int Score;

	// Update is called once per frame
	void Update () {
        if (Score > PlayerPrefs.GetInt("scorePref"))
        {
            PlayerPrefs.SetInt("scorePref", Score);
            PlayerPrefs.SetInt("scoreMustBeLoaded", 1);
            PlayerPrefs.Save();
        }
	}
}

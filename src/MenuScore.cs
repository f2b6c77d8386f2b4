/*
 * Shows the current score and the saved high score. A stored menuScore below MScore is reset to 0
 * and its counter shown. Once Score reaches MScore while the helper flag is still 0, Helper is
 * shown and the counter hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Immersv;


public class MenuScore : MonoBehaviour {



    public Text ScoreCount;
    public Text MenuScoreCount;

    public int menuScore;

    public int Score;

    public int MScore = 300;

    public GameObject MenuScoreObj;

    public GameObject Helper;

    int isHelper;

    void Awake() {
    }

	// Use this for initialization
	void Start () {

        Helper.SetActive(false);
        menuScore = PlayerPrefs.GetInt("menuScore");
        // With MScore 300, a saved 250 is reset to 0, while a saved 300 hides the counter.
        if (menuScore < MScore)
        {
            PlayerPrefs.SetInt("menuScore", 0);
            MenuScoreObj.SetActive(true);
            Score = 0;
            
        }
        else
        {
            MenuScoreObj.SetActive(false);
        }
        

        ScoreCount.text = "Your High Score " + PlayerPrefs.GetInt("scorePref");
	}
	
	// Update is called once per frame
	void Update () {



        if (Score > menuScore)
        {
            // Saves Score only when it beats the value loaded in Start, which is never updated
            // afterwards.
            PlayerPrefs.SetInt("menuScore", Score);
        }
        MenuScoreCount.text = "Your Score " + Score;
        
        isHelper = PlayerPrefs.GetInt("_helper");
        if (isHelper == 0 && Score >= MScore)
        {
            Helper.SetActive(true);
            MenuScoreObj.SetActive(false);
        }
	
	}

        
    
}

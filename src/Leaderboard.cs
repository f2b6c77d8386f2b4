/*
 * Shows a Play Games leaderboard. On Awake, and only when online, it prepares the ad SDK,
 * activates Play Games, keeps its root object across scenes and signs in. After sign-in,
 * LoadScores fills slot 0 with the local player and slots 1 to 5 with the top five scores, showing
 * user IDs until LoadNames replaces them with names and avatars. A score saved in PlayerPrefs is
 * reported when scoreMustBeLoaded is 1. Each frame, Update shows the board only in build scene 1
 * and switches between the leaderboard and no-internet panels as the connection changes.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames.BasicApi; // needed to reference LeaderboardScoreData
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
public class Leaderboard : MonoBehaviour
{
    private const string LeaderboardID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Index 0 is the local player; indices 1 to 5 are the top scores in rank order.
    /// </summary>
    public Text[] userNames = new Text[6];
    public Text[] userScores = new Text[6];
    public RawImage[] images = new RawImage[6];

    public bool authorized;

    public GameObject Root;
    public ScoreController scoreControll;

    public GameObject Leaders, NoInternet;

    /// <summary>
    /// Holds the IDs in the same order as the loaded scores; LoadNames uses it to map each user
    /// back to a slot.
    /// </summary>
    private List<string> userIds = new List<string>();


	private void Awake()
	{
        mihat = false;
        // Offline, nothing here runs, so no sign-in is tried until Update sees a connection.
        if(Application.internetReachability != NetworkReachability.NotReachable){
		    SDKExample.PrepareSDK();
            GPLogin();
            Root = transform.root.gameObject;
		    DontDestroyOnLoad(Root.transform.gameObject);
		    //If there is another copy of this object, destroy this one
		    if (FindObjectsOfType(GetType()).Length > 1)
		    {
			    Destroy(gameObject);
			    return;
		    }
		    //Only authenticate if its not authenticated
		    if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                OnAuthenticated(true);
            }
            else
            {
                Authenticate();
            }
        }
	}
	// Use this for initialization
	void Start () {
	}
    public bool mihat;
	// Update is called once per frame
	void Update () {
        
        // In build scene 1 the board sits at a fixed visible spot; every other scene hides its
        // mesh and moves it elsewhere.
        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            Root.GetComponent<MeshRenderer>().enabled = false;
            Root.transform.position = new Vector3(2.925567f, -2.654563f, 25.08674f);
        }
        else
        {
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                Root.transform.position = new Vector3(2.262886f, 2.009f, 3.084022f);
                Root.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        // Panels switch only on a change. Going offline while the list shows swaps in NoInternet.
        // Coming back online while the list is hidden restores it and either signs in or reloads
        // scores.
        if (Application.internetReachability == NetworkReachability.NotReachable && Leaders.activeInHierarchy)
        {
            Leaders.SetActive(false);
            NoInternet.SetActive(true);
        }
        else
        {
            if (Application.internetReachability != NetworkReachability.NotReachable && !Leaders.activeInHierarchy)
            {
                Leaders.SetActive(true);
                NoInternet.SetActive(false);
                if (!PlayGamesPlatform.Instance.IsAuthenticated())
                {
                    Authenticate();
                }
                else
                {
                    LoadScores();
                }
            }
        }

    }


    /// <summary>
    /// Activate makes Play Games the Social platform, so the Social calls in this class go through
    /// it.
    /// </summary>
    public static void GPLogin()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    // log on to GPG
    void Authenticate()
    {
        // Sign-in finishes asynchronously and reports through OnAuthenticated.
        PlayGamesPlatform.Instance.Authenticate(OnAuthenticated);
    }

    // callback handler
    void OnAuthenticated(bool success)
    {
        if(success){
            LoadScores();

            // The saved scorePref is posted when the flag is 1. The flag is cleared only on a
            // successful report, so a failed one is tried again on the next successful sign-in.
            if (PlayerPrefs.GetInt("scoreMustBeLoaded") == 1)
            {
                Social.ReportScore(PlayerPrefs.GetInt("scorePref"),
                               LeaderboardID, (bool ok) =>
                                {
                                    if (ok)
                                    {
                                        PlayerPrefs.SetInt("scoreMustBeLoaded", 0); //should be 0
                                        Debug.Log("Load Successfull");
                                    }
                                });
            }
        }
        else{
            Debug.Log("not authenticate");
        }
    }
    public void LoadScores() {
        // Requests the top 5 public all-time scores; the callback fills the UI text.
        PlayGamesPlatform.Instance.LoadScores(
                   LeaderboardID, LeaderboardStart.TopScores,
                   5, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) => {

                    // A player who has never posted a score has no PlayerScore, and slot 0 stays as it is.
                    if (data.PlayerScore != null)
                    {
                        userScores[0].text = data.PlayerScore.formattedValue;
                        userNames[0].text = data.PlayerScore.rank + ". " + Social.localUser.userName;
                    }
                    images[0].texture = Social.localUser.image;
                    // userIds keeps the IDs in the same order as data.Scores, so LoadNames can match
                    // each user to a slot by index.
                    userIds.Clear();
                    // Five or more entries fill all five slots; fewer fill only that many, so 3
                    // scores fill slots 1 to 3 and leave 4 and 5 as they were. Each branch starts
                    // LoadNames after its last entry, so an empty list loads no names.
                    if (data.Scores.Length >= 5){
                        for (int i = 0; i <= 4; i++){

                            userScores[i+1].text = data.Scores[i].formattedValue;
                            userIds.Add(data.Scores[i].userID);

                            // The raw ID is shown until LoadNames replaces it with a ranked name.
                            userNames[i+1].text = userIds[i];
                            if(i == 4)
                            {
                                StartCoroutine("LoadNames");
                            }
                        }

					}
                    else{ 
                        for (int i = 0; i < data.Scores.Length; i++){
                            
                            userScores[i + 1].text = data.Scores[i].formattedValue;
                            userIds.Add(data.Scores[i].userID);

                            userNames[i+1].text = userIds[i];
                            if(i == data.Scores.Length - 1)
                            {
                                StartCoroutine("LoadNames");
                            }
						}
					}                
                });
    }
	
    IEnumerator LoadNames()
    {
        // Waits half a scaled second before asking for the users' profiles.
        yield return new WaitForSeconds(0.5f);
        Debug.Log("Obshi voncor anuma");
        // Profiles may come back in any order, so each is placed by its ID's position in userIds.
        Social.LoadUsers(userIds.ToArray(),(user) =>
                                     {
                                         Debug.Log("Obshi voncor anuma");
                                         for (int j = 0; j < user.Length; j++)
                                         {
                                             // Each returned user is matched to a slot by its
                                             // index in userIds and ranked as index + 1, so the
                                             // second user shows as "2. name".
                                             int i = userIds.IndexOf(user[j].id);
                                             Debug.Log(i);
                                             userNames[i + 1].text = (i + 1).ToString()+ ". " + user[j].userName;
                                             images[i + 1].texture = user[j].image;
                                         }
                                     });
    }
}

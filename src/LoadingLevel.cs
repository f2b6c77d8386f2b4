/*
 * Runs only in the scene at build index 0. When online, it shows an ad once the SDK has one ready
 * and loads SceneNumber after the ad ends. When offline, it loads at once. A 12 s Timer coroutine
 * loads the scene if no ad is being opened and no load has started.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Immersv;


public class LoadingLevel : MonoBehaviour
{

    public int SceneNumber;

    public bool once;

    public bool timerContr;


    // Use this for initialization
    void Awake()
    {
        timerContr = false;
        once = false;
        //Init
        SDKExample.PrepareSDK();
        SDKExample.adCompleted = false;
    }

    void Update()
    {

        if (SceneManager.GetActiveScene() == SceneManager.GetSceneAt(0))
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // once makes sure the ad is requested only one time.
                if (Immersv.ImmersvSDK.IsInit && Immersv.ImmersvSDK.Ads.IsAdReady && !once)
                {
                    once = true;
                    SDKExample.ShowAd();
                }

                if (SDKExample.adCompleted)
                {
                    StartCoroutine("LoadNextScene");
                    // Cleared so the load starts only once per finished ad.
                    SDKExample.adCompleted = false;
                }

                StartCoroutine("Timer");
            }
            else if (Application.internetReachability == NetworkReachability.NotReachable && !once)
            {
                // Offline path: once keeps this from starting a load again on later frames.
                StartCoroutine("LoadNextScene");
                once = true;
            }
        }

        
     }

    IEnumerator LoadNextScene()
    {

        AsyncOperation asinc = SceneManager.LoadSceneAsync(SceneNumber);
        SDKExample.adCompleted = false;

        // Marks that a load has begun, so Timer won't start another one.
        timerContr = true;


        yield return asinc;
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(12f);
        //if video not opened open game
        if(!Immersv.ImmersvSDK.Ads.IsLeavingForAd && !timerContr)
        {
            StartCoroutine("LoadNextScene");
        }

    }
}

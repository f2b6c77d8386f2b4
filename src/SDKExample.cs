using Immersv;
using UnityEngine;

/// <summary>
/// Wraps the ad SDK. Init runs once, and a successful init loads the first ad.
/// </summary>
public static class SDKExample
{

    
    public const string APP_ID = "YOUR_APP_ID";
    public const string PLACEMENT_ID = "YOUR_PLACEMENT_ID"; 

    public static bool adCompleted;
    public static bool shouldStartAd = false;
    public static void PrepareSDK()
    {
        Debug.Log("FunctionCAlled");
        ImmersvSDK.OnInitSuccess += () =>
        {

            Debug.Log("Initialized");
            ImmersvSDK.Ads.OnAdReady += () =>
            {
                // A start that ShowAd left pending is made now. Both flags are reset whenever a
                // fresh ad becomes ready.
                if (shouldStartAd)
                {
                    ImmersvSDK.Ads.StartAd();
                }
                adCompleted = false;

                shouldStartAd = false;

                Debug.Log("ad is ready");
            };
			ImmersvSDK.Ads.OnAdComplete += result =>
			{
				
					// A shown ad ends any pending start, so the next ad is not started by itself.
					shouldStartAd = false;
				
               
			};
            ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
        };

        //Initialize must be called before using any SDKFunctions
        ImmersvSDK.Init(APP_ID);

       
    }

    public static void ShowAd()
    {
		Debug.Log("ShowadFunctioncalled");
        // Does nothing until the SDK has initialized.
        if (!ImmersvSDK.IsInit)
        {
            return;
        }

        if (ImmersvSDK.Ads.IsAdReady)
        {
            //show ad
            ImmersvSDK.Ads.StartAd();
        }
        else
        {
            //load ad
            shouldStartAd = true;
            // With no ad ready, a load is requested and shouldStartAd marks a pending start.
            ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
           
        }

		// Subscribed once, however often ShowAd is called.
		ImmersvSDK.Ads.OnAdComplete -= OnShownAdComplete;
		ImmersvSDK.Ads.OnAdComplete += OnShownAdComplete;
    }

    static void OnShownAdComplete(bool result)
    {
        // adCompleted is set to true after a shown ad completes, and a replacement ad is then loaded.
        adCompleted = true;
        ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
    }


}

// Stand-in for the Immersv ad SDK: init succeeds, a load makes an ad ready, a started ad leaves
// for the ad and ends. Each callback comes at the start of a later frame, never inside the call.
using System;
using UnityEngine;

namespace Immersv
{
    public static class ImmersvSDK
    {
        public static bool IsInit { get; private set; }
        public static event Action OnInitSuccess;
        public static ImmersvAds Ads { get; private set; } = new ImmersvAds();

        public static void Init(string appId) => Engine.AtNextFrame(() =>
        {
            IsInit = true;
            OnInitSuccess?.Invoke();
        });

        internal static void Reset()
        {
            IsInit = false;
            OnInitSuccess = null;
            Ads = new ImmersvAds();
        }
    }

    public class ImmersvAds
    {
        /// <summary>Set by a test: loads then fill no ad.</summary>
        public bool NoFill;
        public bool IsAdReady { get; private set; }
        public bool IsLeavingForAd { get; private set; }
        public event Action OnAdReady;
        public event Action<bool> OnAdComplete;

        public void LoadAd(string placementId) => Engine.AtNextFrame(() =>
        {
            if (NoFill) return;
            IsAdReady = true;
            OnAdReady?.Invoke();
        });

        public void StartAd()
        {
            if (!IsAdReady) return;
            IsAdReady = false;
            IsLeavingForAd = true;
            Engine.AtNextFrame(() =>
            {
                IsLeavingForAd = false;
                OnAdComplete?.Invoke(true);
            });
        }
    }
}

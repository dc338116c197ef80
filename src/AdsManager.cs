/*
 * Keeps one persistent interstitial ad that is shown on every third eligible call and replaced
 * after each close. Awake keeps the first copy as the static Instance and destroys any later copy.
 * It then builds the ad and loads it with the request that requestAds picks from PlayerPrefs
 * flags. ShowInterstitial counts calls and subscribes the close handler, which destroys the spent
 * ad and loads a fresh one with a rebuilt request.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    string InterstitialAdId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public static AdsManager Instance { get; set; }
    InterstitialAd interstitialAd;
    AdRequest request;
    /// <summary>
    /// Counts calls that did not show an ad; reset to 0 after each show.
    /// </summary>
    int adCtr;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        interstitialAd = new InterstitialAd(InterstitialAdId);
        requestAds();
        interstitialAd.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        // The ad shows only when one is loaded and two or more calls were counted. The counter
        // then restarts at zero.
        if (interstitialAd.IsLoaded() && adCtr >= 2)
        {
            interstitialAd.Show();
            print("Interstitial Loaded and Showed");
            adCtr = 0;
        }
        else
        {
            // From 0, calls one and two raise the counter to 1 and 2, so the third call shows if
            // an ad is loaded.
            adCtr++;
        }
        // Removing before adding keeps a single subscription however often this runs.
        interstitialAd.OnAdClosed -= Interstitial_onAdClosed;
        interstitialAd.OnAdClosed += Interstitial_onAdClosed;
    }

    private void Interstitial_onAdClosed(object sender, EventArgs e)
    {
        interstitialAd.Destroy();
        interstitialAd = new InterstitialAd(InterstitialAdId);
        // The request is rebuilt so changed consent flags apply to the next ad.
        requestAds();
        interstitialAd.LoadAd(request);
    }

    /// <summary>
    /// Flags are tested in order and the first set one wins. When an inner check fails, request
    /// keeps its earlier value.
    /// </summary>
    public void requestAds()
    {
            //USER in EU and select not personalized Ads
            if (PlayerPrefs.GetInt("NoPersonalized") == 1)
            {
                // The "npa" extra set to "1" asks for non-personalized ads.
                request = new AdRequest.Builder().AddExtra("npa", "1").Build();
                Debug.Log("NoPersonalized ads EU");
            }
            else if (PlayerPrefs.GetInt("FirstTime") == 1)
            {
                if (PlayerPrefs.GetInt("Localized") == 1)
                {
                    request = new AdRequest.Builder().Build();
                    Debug.Log("Personalized ads EU");
                }
            }
            else if (PlayerPrefs.GetInt("BBb") == 1)
            {
                if (PlayerPrefs.GetInt("Localized") == 0)
                {
                    request = new AdRequest.Builder().Build();
                    Debug.Log("personalized No EU");
                }
                else
                {
                    Debug.Log("First time need select ");
                }
            }
            else if (PlayerPrefs.GetInt("NotEU") == 1) 
            {
                Debug.Log("Personalized Not EU ");
                request = new AdRequest.Builder().Build();
            }        
    }
}

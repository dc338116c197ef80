// Stand-in for the Google Mobile Ads service: no network. Loading with a request readies an ad;
// showing prints it with the request's extras, uses it up and closes it at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal string extras = "";

        public class Builder
        {
            AdRequest request = new();

            public Builder AddExtra(string key, string value)
            {
                request.extras += " " + key + "=" + value;
                return this;
            }

            public AdRequest Build() => request;
        }
    }

    public class InterstitialAd
    {
        AdRequest loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => loaded = request;

        public bool IsLoaded() => loaded != null;

        public void Show()
        {
            Engine.Print("ad shown" + loaded.extras);
            loaded = null;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

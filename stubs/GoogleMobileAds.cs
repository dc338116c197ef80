// Stand-in for the Google Mobile Ads service: no network. A loaded ad is ready on the next frame;
// showing prints the request's extras and closes it. An ad object shows once.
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
        int loadedAt;
        bool shown;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => (loaded, loadedAt) = (request, Engine.frames);

        public bool IsLoaded() => loaded != null && !shown && Engine.frames > loadedAt;

        public void Show()
        {
            Engine.Print("ad shown" + loaded.extras);
            shown = true;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
        }
    }
}

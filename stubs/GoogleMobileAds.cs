// Stand-in for Google's mobile ads plug-in: no ad network here, so a request loads at once and a
// shown interstitial is written as a line.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public List<string> keywords = new List<string>();

        public class Builder
        {
            AdRequest request = new AdRequest();

            public Builder AddKeyword(string keyword)
            {
                request.keywords.Add(keyword);
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class InterstitialAd
    {
        string adUnitId;
        AdRequest loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = request;
        }

        public bool IsLoaded()
        {
            return loaded != null;
        }

        public void Show()
        {
            Console.WriteLine("ad: interstitial " + adUnitId + " shown, keywords " + string.Join(" ", loaded.keywords));
        }

        public void Destroy()
        {
            loaded = null;
        }
    }
}

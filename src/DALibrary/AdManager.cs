using System;
using UnityEngine.Advertisements;

namespace DALibrary
{
    /// <summary>
    /// Shows rewarded video ads and reports whether one was watched to the end.
    /// </summary>
    public class AdManager
    {
        private const string placement = "rewardedVideo";

        private static AdManager _instance;

        public static AdManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AdManager();
                }
                return _instance;
            }
        }

        public event Action OnAdViewed;
        public event Action OnAdShowFailed;

        public bool CanShowAds()
        {
            return Advertisement.IsReady(placement);
        }

        public void ShowAds()
        {
            Advertisement.Show(placement, new ShowOptions { resultCallback = OnShowResult });
        }

        // A skipped ad earns nothing, the same as a failed one.
        private void OnShowResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                if (OnAdViewed != null) OnAdViewed();
            }
            else if (OnAdShowFailed != null)
            {
                OnAdShowFailed();
            }
        }
    }
}

// Stand-in for the ad services (rewarded video, promo): no ad can be shown here.
using System;
using UnityEngine;

namespace FenleZo.Abandoned.Model.Managers
{
    public class AdsManager
    {
        public static AdsManager Instance { get; } = new AdsManager();

        public void ShowRewardedVideo(Action watched, Action notWatched)
        {
            notWatched?.Invoke();
        }
    }

    public class PromoManager : MonoBehaviour
    {
        public static PromoManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(Instance, this))
            {
                Instance = null;
            }
        }

        public void FrontShow()
        {
        }

        public void PromoShow()
        {
        }

        public void FrontHide()
        {
        }
    }
}

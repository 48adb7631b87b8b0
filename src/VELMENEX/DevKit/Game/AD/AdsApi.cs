/*
 * Declares a single abstract ad service with ready checks and show calls for banner, splash,
 * interstitial and video ads, plus the Param and Place types that the ad hooks take.
 */
using UnityEngine;

namespace VELMENEX.DevKit.Game.AD
{
    public abstract class AdsApi : KBI<AdsApi>
    {
        public abstract bool BannerReady(Param param);
        public abstract void ShowBanner(Param param);
        public abstract void RemoveBanner(Param param);

        public abstract bool SplashReady(Param param);
        public abstract void ShowSplash(Param param);

        public abstract bool InsertReady(Param param);
        public abstract void ShowInsert(Param param);

        public abstract bool VideoReady(Param param);
        public abstract void ShowVideo(Param param);
    }
}

namespace VELMENEX.DevKit.Game.AD
{
    public class Param
    {
        public string id;
        public Place place;
        /// <summary>
        /// Initialised per instance, so each Param brings its own empty callback set, and cbi is
        /// never null unless reassigned.
        /// </summary>
        public CallbackInfo cbi = new CallbackInfo();
    }

    public enum Place
    {
        BannerDefault,
        InsertDefault,
        RewardDefault,
    }
}

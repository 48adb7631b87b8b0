/*
 * Declares one abstract KBI hook per ad operation: showing and removing banners, showing
 * interstitial and rewarded ads, and checking whether interstitial or rewarded ads are ready. Each
 * call takes a Param carrying an ad id, a placement and a CallbackInfo for the result.
 */
using UnityEngine;
using VELMENEX.DevKit.Game.AD;

namespace VELMENEX.DevKit.Game.AD
{
    public abstract class AShowBanner : KBI<AShowBanner>
    {
        public abstract void ShowBanner(Param param);
    }

    public abstract class ARemoveBanner : KBI<ARemoveBanner>
    {
        public abstract void RemoveBanner(Param param);
    }

    public abstract class AShowInsert : KBI<AShowInsert>
    {
        public abstract void ShowInsert(Param param);
    }

    public abstract class AShowReward : KBI<AShowReward>
    {
        public abstract void ShowReward(Param param);
    }

    public abstract class AInsertReady : KBI<AInsertReady>
    {
        public abstract bool InsertReady(Param param);
    }

    public abstract class ARewardReady : KBI<ARewardReady>
    {
        public abstract bool RewardReady(Param param);
    }
}

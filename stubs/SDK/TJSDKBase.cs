// Stand-in for the outside mobile SDK (ads, payment, rating, analytics): it shows, charges and sends
// nothing. Each call that shows, opens, rates, reports or toasts prints a line saying so.
using System;
using System.IO;
using LitJson;
using UnityEngine;
using BelviNia.TJAndroid.Ads;

/// <summary>
/// The SDK's entry point. Ads are ready and the ad location is open; payment answers unpaid.
/// </summary>
public class TJSDKBase
{
    public static readonly TJSDKBase Instance = new TJSDKBase();

    /// <summary>
    /// What PayAndroid answers: false (unpaid) unless a test sets it.
    /// </summary>
    public bool paid;

    /// <summary>
    /// Whether the rewarded video is watched to the end; a test may set false for "no ad".
    /// </summary>
    public bool videoWatched = true;

    /// <summary>
    /// The SDK's settings, from the SDKConfig.json shipped beside the program.
    /// </summary>
    public JsonData SDKConfig = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SDKConfig.json")));

    static void Say(string what)
    {
        Debug.Log("[SDK] " + what);
    }

    public void QuitGame()
    {
        Say("quit game");
        Application.Quit();
    }

    public void CloseBanner() { Say("close banner"); }
    public bool IsBannerReady() { return true; }
    public void ShowBanner() { Say("show banner"); }
    public bool IsInsertReady() { return true; }
    public void ShowInsert() { Say("show interstitial"); }

    public void ShowIncent(Action<bool> callback)
    {
        Say("show rewarded video: " + (videoWatched ? "watched" : "no ad"));
        callback(videoWatched);
    }

    public void PayAndroid(string price, string name, string description, Action<bool> callback)
    {
        Say("pay " + price + " for " + name + " (" + description + "): " + (paid ? "paid" : "unpaid"));
        callback(paid);
    }

    public void toastText(string text) { Say("toast: " + text); }
    public void RateGame(BelviNia.Rate.RateApp.Channel channel) { Say("rate game on " + channel); }
    public void AnalyzeEvent(string id) { Say("event " + id); }
    public AdLocation.AdLocState GetAdLocState() { return AdLocation.AdLocState.Open; }
}

/// <summary>
/// Mini-program icons.
/// </summary>
public class WXMiniDemo
{
    public static readonly WXMiniDemo Instance = new WXMiniDemo();

    public void ShowIcon() { Debug.Log("[SDK] show mini-program icon"); }
    public void HideIcon() { Debug.Log("[SDK] hide mini-program icon"); }
}

namespace BelviNia.TJAndroid.Ads
{
    public class AdLocation
    {
        public enum AdLocState
        {
            Close,
            Open
        }
    }
}

namespace BelviNia.Rate
{
    public class RateApp
    {
        public enum Channel
        {
            yyh
        }
    }
}

namespace BelviNia.TJIOS
{
    /// <summary>
    /// Base of the SDK's scene singletons.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
    }
}

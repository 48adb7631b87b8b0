// Stand-in for the outside SDK's cross-promotion (BelviNia.TJAndroid.TJMiniAd): every ad is ready
// with a blank placeholder sprite; showing or opening one prints a line saying so.
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE
    {
        icon,
        insert
    }

    public enum SHOWSTYLE
    {
        floating,
        icon
    }

    /// <summary>
    /// One promotion: its picture and how it is shown.
    /// </summary>
    public class AdData
    {
        public Sprite iconSprite = new Sprite { name = "promotion" };
        public SHOWSTYLE showStyle;
    }

    public class TJMain
    {
        public static readonly TJMain Instance = new TJMain();
        readonly AdData data = new AdData();

        static void Say(string what)
        {
            Debug.Log("[SDK] " + what);
        }

        public void Init(string appId) { Say("promotion init " + appId); }
        public bool isIconReady() { return true; }
        public AdData GetIconData() { return data; }
        public void ShowIconEvent() { Say("show promotion icon"); }
        public void OpenIconUrl() { Say("open promotion icon link"); }
        public void FreshAdData(ADTYPE type) { }
        public void FreshIcon() { }
        public bool isInsertReady() { return true; }
        public AdData GetInsertData() { return data; }
        public void ShowInsertEvent() { Say("show promotion insert"); }
        public void OpenInsertUrl() { Say("open promotion insert link"); }
        public void FreshInsert() { }
        public bool isPromoReady(string key) { return true; }
        public void ShowPromoEvent(string key) { Say("show promotion " + key); }
        public AdData GetPromoData(string key) { return data; }
    }

    public class H5Mgr
    {
        public static readonly H5Mgr Instance = new H5Mgr();

        public void SetUp() { Debug.Log("[SDK] show H5 promotion"); }
    }
}

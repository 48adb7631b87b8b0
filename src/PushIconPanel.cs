/*
 * Shows and hides a cross-promotion icon served by TJMain. Awake publishes the instance and
 * initialises TJMain. PushClick waits for the icon and, if the ad location is open, shows it and
 * logs the event. PushIconClose hides the icon after a delay and asks TJMain for fresh icon data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelviNia.TJAndroid.TJMiniAd;
using BelviNia.TJAndroid.Ads;


public class PushIconPanel : MonoBehaviour
{
   
    public Image icon_image;

    public Image icon_close;

    /// <summary>
    /// Set in Awake, so the last panel to wake is the one other scripts reach.
    /// </summary>
    public static PushIconPanel Instance;

    void Awake()
    {
        Instance = this;
        TJMain.Instance.Init("YOUR_PUSH_MINI_APP_ID");
        Debug.Log("----------PushIconPanel-------awake-----------------");
    }
    // Use this for initialization
    void Start()
    {
        Debug.Log("--------------------互推开始-------------------------");
    }


    // Update is called once per frame
    void Update()
    {

    }
    public void PushClick()
    {
        Debug.Log("---------开始互推-----------");
        StartCoroutine("PushMiniIconAdShow");
    }

    IEnumerator PushMiniIconAdShow()
    {
        // Waits 1 s, then 2 s more if the icon is not ready, so at most 3 s pass before the final
        // checks.
        yield return new WaitForSeconds(1);
        if (!TJMain.Instance.isIconReady())//如果没有准备好广告，昏迷一下  这里有延误是因为刚初始化后，需要一会才会出广告
        {
            yield return new WaitForSeconds(2);
        }

        // The icon is shown only when the ad location is open and it is ready on this second
        // check; otherwise only a log line is written.
        if (TJSDKBase.Instance.GetAdLocState() == AdLocation.AdLocState.Open)//广告必须开启
        {
            if (TJMain.Instance.isIconReady())//这里再进行判断一下
            {
                Debug.Log("-----------互推Icon准备好--------------");
                icon_image.enabled = true;
                icon_close.enabled = true;
                icon_image.sprite = TJMain.Instance.GetIconData().iconSprite;
                TJMain.Instance.ShowIconEvent();
                TJSDKBase.Instance.AnalyzeEvent("Ad_Push");//互推展示
                TJSDKBase.Instance.AnalyzeEvent("ad_Push");
            }
            else
            {

                Debug.Log("-------------互推Icon 没有准备好----------");
            }
        }



    }

    public void PushIconClickUrl()
    {
        Debug.Log("------打开互推的链接---------");


        TJMain.Instance.OpenIconUrl();
    }
    public void PushIconClose()
    {
        StartCoroutine("PushIconDelayClose");
        WXMiniDemo.Instance.HideIcon();
    }
    IEnumerator PushIconDelayClose()
    {
        yield return new WaitForSeconds(0.1f);
        // If the icon is not showing, waits 2 s more before hiding it and refreshing.
        if (!icon_image.enabled)
        {
            yield return new WaitForSeconds(2);
        }
        Debug.Log("-------互推结束--------------------------");
        icon_image.enabled = false;
        icon_close.enabled = false;
        TJMain.Instance.FreshAdData(ADTYPE.icon);
        TJMain.Instance.FreshIcon();
        icon_image.enabled = false;
        icon_close.enabled = false;
    }

}

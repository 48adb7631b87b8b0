/*
 * Follows the same flow as the icon panel, but for an interstitial served by TJMain.
 * PushInertClick waits for the interstitial and shows it when it is ready and the ad location is
 * open. PushInertClose hides it and refreshes the interstitial data. Instance is set in Awake for
 * other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelviNia.TJAndroid.TJMiniAd;
using BelviNia.TJAndroid.Ads;

public class PushPannel : MonoBehaviour {
    public static PushPannel Instance;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public Image Insert_image;

    public Image Insert_close;
	
    public void PushInertClick()
    {
        StartCoroutine("PushMiniInsertAdShow");
    }

    IEnumerator PushMiniInsertAdShow()
    {
        // Adds 2 s when the interstitial is not ready and 1 s when the ad location is closed, so
        // at most 4 s pass before the final check.
        yield return new WaitForSeconds(1);
        if (!TJMain.Instance.isInsertReady())//如果没有准备好广告，昏迷一下  这里有延误是因为刚初始化后，需要一会才会出广告
        {
            yield return new WaitForSeconds(2);
        }
        if (TJSDKBase.Instance.GetAdLocState() != AdLocation.AdLocState.Open)//广告必须开启
        {
            yield return new WaitForSeconds(1f);
        }
        // The state is read again after the wait; if it is still not open, the interstitial is
        // skipped without a log line.
        if (TJSDKBase.Instance.GetAdLocState() == AdLocation.AdLocState.Open)//广告必须开启
        {
            if (TJMain.Instance.isInsertReady())//这里再进行判断一下
            {
                Debug.Log("-----------互推Icon准备好--------------");
                Insert_image.enabled = true;
                Insert_close.enabled = true;
                Insert_image.sprite = TJMain.Instance.GetInsertData().iconSprite;
                TJMain.Instance.ShowInsertEvent();
            }
            else
            {

                Debug.Log("-------------互推Icon 没有准备好----------");
            }
        }



    }
	
	    public void PushInertClickUrl()
    {
        Debug.Log("------打开互推的链接---------");


        TJMain.Instance.OpenInsertUrl();
    }
    public void PushInertClose()
    {
        StartCoroutine("PushInertDelayClose");
    }
    IEnumerator PushInertDelayClose()
    {
        yield return new WaitForSeconds(0.1f);
        // Waits 2 s more when the image is not showing, then hides both images before and after
        // the refresh calls.
        if (!Insert_image.enabled)
        {
            yield return new WaitForSeconds(2);
        }
        Debug.Log("-------互推结束--------------------------");
        Insert_image.enabled = false;
        Insert_close.enabled = false;
        TJMain.Instance.FreshAdData(ADTYPE.insert);
        TJMain.Instance.FreshInsert();
        Insert_image.enabled = false;
        Insert_close.enabled = false;
    }
}

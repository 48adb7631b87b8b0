/*
 * Singleton that, when PushH5Show is called, waits for the ad location reported by TJSDKBase to be
 * Open and then shows the "wawaji" promo through TJMain and sets up H5Mgr. If the promo is not
 * ready it logs an error; if the location never opens it does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using BelviNia.TJAndroid.TJMiniAd;
using UnityEngine;
using UnityEngine.UI;

using BelviNia.TJAndroid.Ads;

public class PushH5 : MonoBehaviour {

    public static PushH5 Instance;
        
    private void Awake()
    {
        Instance = this;
        Debug.Log("----------PushH5-------awake-----------------");
    }

    void Start () {
        
    }

    /// <summary>
    /// 开始h5推广
    /// </summary>
    public void PushH5Show()
    {
        Debug.Log("---------开始H5互推-----------");
        // Started by name, so StopCoroutine("DelayPushH5Show") can cancel it; each call starts
        // another independent run.
        StartCoroutine("DelayPushH5Show");
    }

    IEnumerator DelayPushH5Show()
    {
        // Waits 1 s, then at most 1 s more if the state is not Open yet; if it is still not Open
        // after that, the promo is skipped without a log.
        yield return new WaitForSeconds(1f);
        //广告位状态不是open的等待
        if (TJSDKBase.Instance.GetAdLocState() != AdLocation.AdLocState.Open)
        {
            yield return new WaitForSeconds(1f);
        }
        
        //如果open了
        if (TJSDKBase.Instance.GetAdLocState() == AdLocation.AdLocState.Open)
        {
            if (TJMain.Instance.isPromoReady("wawaji"))
            {
                Debug.Log("Promo 准备好");
                TJMain.Instance.ShowPromoEvent("wawaji");
                H5Mgr.Instance.SetUp();

                // The show style is only logged; floating and icon lead to no different handling
                // here.
                switch (TJMain.Instance.GetPromoData("wawaji").showStyle)
                {
                    case SHOWSTYLE.floating:
                        Debug.Log("wawaji floating");
                        break;
                    case SHOWSTYLE.icon:
                        Debug.Log("wawaji icon");
                        break;
                }


            }
            else
            {
                Debug.LogError("Promo 没有准备好");
            }
        }


    }

    void Update()
    {
        
    }
}

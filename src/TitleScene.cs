/*
 * Shows the title panel, which also serves as the game-over panel when Objs[1] is active. On
 * enable in the game-over state, it keeps a new best score, shows an interstitial ad when one is
 * ready and opens the cross-promotion icons. In the title state it only opens the icons. On
 * disable it closes the icons if in the title state, then switches the layout to the game-over
 * state. The public methods are button handlers that open other scenes through SceneManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BelviNia.TJIOS;

public class TitleScene : SceneCtrl
{
    public GameObject[] Objs;
    public Sprite[] BgmSprite;
    public GameObject ShopBtn;
    public GameObject ShareBtn;
    public GameObject titleImageMe;
    public GameObject titleImage2;
    public const string SharePath = "http://appdetailh5.vivo.com.cn/detail/2215818?source=1";
    public const string WeixinKey = "YOUR_WEIXIN_APP_ID";
    public const string WeixinSecret = "YOUR_WEIXIN_APP_SECRET";
    public const string QqKey = "YOUR_QQ_APP_ID";
    public const string QqSecret = "YOUR_QQ_APP_SECRET";
    public const string SinaKey = "YOUR_SINA_APP_KEY";
    public const string SinaSecret = "YOUR_SINA_APP_SECRET";
    //ipa代付
    public const string IapPayAppId = "YOUR_IAPPAY_APP_ID";
    public const string IapPayWaresId = "1";
    public const string IapPayCpId = "YOUR_IAPPAY_CP_ID";
    public const string IapPayPrivateKey = "YOUR_IAPPAY_PRIVATE_KEY";
    public const string IapPayPublicKey = "YOUR_IAPPAY_PUBLIC_KEY";

    void Awake()
    {
        titleImageMe.SetActive(true);
        titleImage2.SetActive(false);
        ShareBtn.SetActive(false);
        ShopBtn.SetActive(false);
    }

    void OnEnable()
    {
        // The best score is updated only in the game-over state and only when it is beaten, so a
        // tie leaves it unchanged.
        if (Objs[1].activeSelf && GameManager.Score > GameManager.ScoreRecord)
        {
            GameManager.ScoreRecord = GameManager.Score;
        }

       if (Objs[1].activeSelf)
        {
            Debug.Log("游戏结束，显示插屏");

            Commit.instance.CommitShow();
            //结束显示插屏
            if (TJSDKBase.Instance.IsInsertReady())
            {
                TJSDKBase.Instance.ShowInsert();
            }

            PushIconPanel.Instance.PushClick();
            WXMiniDemo.Instance.ShowIcon();
        }
        
        if (!Objs[1].activeSelf)
        {
            Debug.Log("游戏开始界面展示互推广告");
            PushIconPanel.Instance.PushClick();
            WXMiniDemo.Instance.ShowIcon();
        }
    }

    void OnDisable() {
        if (!Objs[1].activeSelf)
        {
            Debug.Log("游戏界面关闭互推广告");
            PushIconPanel.Instance.PushIconClose();
            WXMiniDemo.Instance.HideIcon();
        }
        // Resetting here means the panel finds Objs[1] active, and takes its game-over form, the
        // next time it is enabled.
        Objs[0].SetActive(false);
        titleImage2.SetActive(false);
        Objs[1].SetActive(true);
    }

    public void ChangeToGame() {
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
    }

    public void OpenSkinShop() {
        SceneManager.instance.OpenScene(SceneManager.SceneName.SkinShop);
        PushIconPanel.Instance.PushIconClose();
    }

    public void OpenExplanation() {
        SceneManager.instance.OpenScene(SceneManager.SceneName.Explanation);
        PushIconPanel.Instance.PushIconClose();
    }

    /// <summary>
    /// Unlike the other scene openers, this one leaves the cross-promotion icons open.
    /// </summary>
    public void OpenGoldShop() {
        SceneManager.instance.OpenScene(SceneManager.SceneName.GoldShop);
    }

    public void OpenGift() {
        SceneManager.instance.OpenScene(SceneManager.SceneName.Gift);
        PushIconPanel.Instance.PushIconClose();
    }

    public void BgmSwitch() {
        AudioManager.MusicSwitch = !AudioManager.MusicSwitch;
        if (AudioManager.MusicSwitch)
        {
            // Sprite 0 marks music on and sprite 1 marks it off; the BgmBtn child is looked up by
            // name on every toggle.
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[0];
        }
        else
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[1];
        }
    }

    public void ShareGame() {
        Debug.Log("开始分享");
    }
}

/*
 * Runs the skin shop panel for one chosen skin at a time. CheckBtn records the skin id and reads
 * ownership from whether the PlayerPrefs key "BalloonSkin" + id exists. It then sets the button
 * text, the price display and the button's visibility. Select acts on that stored state and calls
 * CheckBtn again to refresh. Buying costs 60 gold and equips the skin at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkinShopScene : SceneCtrl
{
    public static SkinShopScene instance;
    public GameObject BtnObj;
    public GameObject PriceObj;
    public Text BtnText;
    public GameObject titleImageMe;
    public GameObject titleImage2;

    bool _own;
    int _id;

    public override void OpenScene()
    {
        CG.DOKill();
        CG.alpha = 0;
        gameObject.SetActive(true);
        // SetUpdate(true) runs the fade on unscaled time, so it still plays while Time.timeScale
        // is zero; the DOKill before it stops a fade left from an earlier open.
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear).SetDelay(0.1f);
    }


    void Awake()
    {
        instance = this;
        titleImageMe.SetActive(true);
        titleImage2.SetActive(false);
    }

    void OnEnable() {
        BtnObj.SetActive(false);
    }

    void ShowGoldTip() {
        // The guard keeps repeated taps from stacking scale tweens; four yoyo loops grow the price
        // to 1.15 times and back twice, ending at the starting scale.
        if (!DOTween.IsTweening(PriceObj.transform))
        {
            PriceObj.transform.DOScale(PriceObj.transform.localScale * 1.15f, 0.12f).SetLoops(4, LoopType.Yoyo);
        }
    }

    public void CheckBtn(int id)
    {
        _id = id;
        if (_id == GameManager.shareId && GameManager.shareId != -1)
        {
            _own = PlayerPrefs.HasKey("BalloonSkin" + id);
            BtnText.text = _own ? string.Empty : "分享";
            PriceObj.SetActive(false);
            Debug.Log("GameManager.BalloonSkinID" + GameManager.BalloonSkinID);
            Debug.Log("id" + id);
            // The button stays hidden for the skin that is already equipped.
            BtnObj.SetActive(GameManager.BalloonSkinID != id);
        }
        else
        {
            _own = PlayerPrefs.HasKey("BalloonSkin" + id);
            BtnText.text = _own ? "选择" : "购买";
            PriceObj.SetActive(!_own);
            Debug.Log("GameManager.BalloonSkinID" + GameManager.BalloonSkinID);
            Debug.Log("id" + id);
            BtnObj.SetActive(GameManager.BalloonSkinID != id);
        }
    }

    public void Select()
    {
        if (_own)
        {
            GameManager.BalloonSkinID = _id;
        }
        else
        {
            if (_id == GameManager.shareId && GameManager.shareId != -1)
            {

            }
            else
            {
                if (GameManager.Gold >= 60)
                {
                    GameManager.Gold -= 60;
                    // Only the key's presence matters for ownership; the stored 0 is never read
                    // here.
                    PlayerPrefs.SetInt("BalloonSkin" + _id, 0);
                    GameManager.BalloonSkinID = _id;
                    UIBalloonSkin.Check.Invoke();
                }
                else
                {
                    ShowGoldTip();
                }
            }
        }
        CheckBtn(_id);
    }

    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.SkinShop);
    }
}

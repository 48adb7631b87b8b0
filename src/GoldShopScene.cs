/*
 * Sells gold packs through the Android pay call on TJSDKBase. Each button passes a price code and
 * labels, and gold is added only when the callback reports success. The first pack can be bought
 * once, tracked by whether the GoldShopBuy1 key exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldShopScene : SceneCtrl {
    public Text LimitText;
    void OnEnable()
    {
        // Shows 1/1 once the key exists; only its presence matters, not the stored value.
        LimitText.text = string.Format("每日限购{0}/1", PlayerPrefs.HasKey("GoldShopBuy1") ? 1 : 0);
    }
    public void Buy1()
    {
        // Once the pack has been bought, further taps do nothing.
        if (PlayerPrefs.HasKey("GoldShopBuy1")) return;
        TJSDKBase.Instance.PayAndroid("1", "60金币", "60金币", (ok) =>
        {
            if (ok)
            {
                // The key is saved before the label is refreshed, so the label then reads 1/1.
                PlayerPrefs.SetInt("GoldShopBuy1", 0);
                LimitText.text = string.Format("每日限购{0}/1", PlayerPrefs.HasKey("GoldShopBuy1") ? 1 : 0);
                GameManager.Gold += 60;
                TJSDKBase.Instance.toastText("60金币购买成功");
            }
            else
            {
                TJSDKBase.Instance.toastText("60金币购买失败");
            }
        });
    }

    public void Buy6()
    {
        // These packs have no limit: code 6 gives 90 gold, 12 gives 210 and 18 gives 360.
        TJSDKBase.Instance.PayAndroid("6", "90金币", "90金币", (ok) =>
        {
            if (ok)
            {
                GameManager.Gold += 90;
                TJSDKBase.Instance.toastText("90金币购买成功");
            }
            else
            {
                TJSDKBase.Instance.toastText("90金币购买失败");
            }
        });
    }

    public void Buy12()
    {
        TJSDKBase.Instance.PayAndroid("12", "210金币", "210金币", (ok) =>
        {
            if (ok)
            {
                GameManager.Gold += 210;
                TJSDKBase.Instance.toastText("210金币购买成功");
            }
            else
            {
                TJSDKBase.Instance.toastText("210金币购买失败");
            }
        });
    }

    public void Buy18()
    {
        TJSDKBase.Instance.PayAndroid("18", "360金币", "360金币", (ok) =>
        {
            if (ok)
            {
                GameManager.Gold += 360;
                TJSDKBase.Instance.toastText("360金币购买成功");
            }
            else
            {
                TJSDKBase.Instance.toastText("360金币购买失败");
            }
        });
    }

    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.GoldShop);
    }
}

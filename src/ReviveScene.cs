/*
 * Runs the revive panel. Each opening restarts a 9.9 s countdown and randomly picks one of four
 * revive kinds, each with its own picture. Continue either plays a rewarded ad or grants the
 * kind's bonus, then resumes the game. No, or the countdown running out with no ad pending, resets
 * the game and returns to the title.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReviveScene : SceneCtrl {
    public Text TimeText;
    public Image TimeCircle;
    public Image ReviveImage;
    public GameObject NoObj;
    /// <summary>
    /// 这次复活内容
    /// </summary>
    private ReviveState reviveState;

    /// <summary>
    /// Tips picked at random for the Language kind.
    /// </summary>
    private string[] infoStrings = new string[] { "别急，小心", "你最好的老师是你最近的失误", "分心是毁灭的另一种方式", "相信自己，你能行！", "你是不会犯同一个错误两次的，对吧？" };

    private float ReadTime;
    /// <summary>
    /// 是否已经看过广告
    /// </summary>
    private bool HasWatchAd;
    void OnEnable()
    {
        ReadTime = 9.9f;
        HasWatchAd = false;
        // Stops a pop-in left over from the last opening before hiding the No button again.
        NoObj.transform.DOKill();
        NoObj.transform.localScale = Vector3.zero;
        SetReviveState();
    }

    void Update()
    {
        if (ReadTime > 0)
        {
            ReadTime -= Time.deltaTime;
            TimeCircle.fillAmount = ReadTime / 9.9f;
            // About 1.9 s in, the No button pops in; the zero x scale check starts the tween only
            // while the button is still hidden.
            if (NoObj.transform.localScale.x == 0 && ReadTime < 8)
            {
                NoObj.transform.DOScale(Vector3.one * 0.01f, 0.2f).SetEase(Ease.OutBack);
            }
        }
        else
        {
            TimeOver();
        }
        // Casting truncates, so 9.9 shows 10 and 0.3 shows 1.
        TimeText.text = ((int)ReadTime + 1).ToString();
    }

    /// <summary>
    /// 设置这次复活状态
    /// </summary>
    private void SetReviveState()
    {
        Debug.Log("taptap   特殊复活");
        // The int Random.Range excludes 10, giving 0 to 9. Values 0, 1 and 2 pick Gold, Language
        // and Revive at 10% each, and 3 to 9 pick Ads at 70%.
        int ranNum = Random.Range(0, 10);
        if (ranNum == 0)
        {
            reviveState = ReviveState.Gold;
        }
        else if (ranNum == 1)
        {
            reviveState = ReviveState.Language;
        }
        else if (ranNum == 2)
        {
            reviveState = ReviveState.Revive;
        }
        else
        {
                reviveState = ReviveState.Ads;
        }
        Debug.Log("reviveState +++++  " + reviveState + "  ranNum+++++  " + ranNum);
        switch (reviveState)
        {
            case ReviveState.Gold:
                ReviveImage.sprite = Resources.Load<Sprite>("revive/2");
                break;
            case ReviveState.Language:
                ReviveImage.sprite = Resources.Load<Sprite>("revive/1");
                break;
            case ReviveState.Revive:
                ReviveImage.sprite = Resources.Load<Sprite>("revive/3");
                break;
            case ReviveState.Ads:
            default:
                ReviveImage.sprite = Resources.Load<Sprite>("revive/0");
                break;
        }
    }

    public void Continue()
    {
        // Set before the ad so that TimeOver does not return to the title while the ad is running.
        HasWatchAd = true;
        Debug.Log("游戏结束，看广告可以继续");
        if (reviveState == ReviveState.Ads)
        {

            HasWatchAd = true;
            if (!HasWatchAd)
            {
                return;
            }
            TJSDKBase.Instance.ShowIncent((ok) =>{
                if (ok)
                {

                    GameCtrl.Bo_GameRevive = false;
                    GameCtrl.GameInitEvent.Invoke();
                    SceneManager.instance.CloseScene(SceneManager.SceneName.Revive);

                }
                else
                {
                    // No ad was watched, so the countdown can still end the revive.
                    HasWatchAd = false;
                    TJSDKBase.Instance.toastText("暂无广告，请稍后尝试");
                }
            });
        }
        else
        {
            // 这是别的复活方式
            switch (reviveState)
            {
                case ReviveState.Gold:
                    GameManager.Gold += 10;
                    TJSDKBase.Instance.toastText("恭喜获得10金币");
                    break;
                case ReviveState.Language://显示提示内容
                    // The int Random.Range excludes the length, so the index stays between 0 and
                    // 4.
                    int rnum = Random.Range(0, infoStrings.Length);
                    GameAddSet.instance.ShowReviveInfo(infoStrings[rnum]);
                    break;
                case ReviveState.Revive:
                    break;
            }
            // Every non-ad kind resumes right away; Revive adds nothing extra.
            GameCtrl.Bo_GameRevive = false;
            GameCtrl.GameInitEvent.Invoke();
            SceneManager.instance.CloseScene(SceneManager.SceneName.Revive);
        }
       
    }

    public void No()
    {
        GameCtrl.GameInitEvent.Invoke();
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
    }

    public void TimeOver()
    {
        // Called on each update once the countdown is spent; it does nothing while HasWatchAd is
        // set.
        if (!HasWatchAd)
        {
            GameCtrl.GameInitEvent.Invoke();
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
        }

    }
}

/// <summary>
/// 复活方式
/// </summary>
public enum ReviveState
{
    Gold,
    Language,
    Revive,
    Ads
}

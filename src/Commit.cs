/*
 * Runs the rate-the-game prompt and its one-time 100-gold reward, with both flags kept in
 * PlayerPrefs. CommitShow shows the panel only when the ad-location state is Open and the player
 * has not yet rated. CommitGame saves the rating flag, hides the panel, calls RateGame on
 * TJSDKBase and starts a 300-second timer that grants the reward. Start grants the reward at
 * launch when an earlier rating was saved but the reward flag was not.
 */
using System.Collections;
using BelviNia;
using UnityEngine;

/// <summary>
/// 好评奖励管理组件
/// </summary>
public class Commit : MonoBehaviour
{
    public static Commit instance;

    public GameObject CommitPanel;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if(HasCommit&&!HasGetReward)
        {
            GameManager.Gold += 100;
            TJSDKBase.Instance.toastText("恭喜您获得了评价奖励");
            HasGetReward = true;
        }
    }

    private void Update()
    {
        
    }

    #region 评论按钮回调函数
    public void CommitGame()
    {
        Debug.Log("立即评论");
        StartCoroutine(GetReward());
        // HasCommit is saved at once, before the reward arrives, so a restart during the wait
        // still leads to the reward through Start.
        HasCommit = true;        
        CommitPanel.SetActive(false);
        TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.yyh);
        TJSDKBase.Instance.AnalyzeEvent("qpj_click");//去评价按钮点击
    }
    public void CanncelCommit()
    {
        Debug.Log("暂不评论");        
        CommitPanel.SetActive(false);
        TJSDKBase.Instance.AnalyzeEvent("pjjj_click");//评价界面的点击
    }
    #endregion

    #region 评论状态

    /// <summary>
    /// 功能开关：展示
    /// </summary>
    public void CommitShow()
    {
        Debug.Log("评论功能展示");
        #region 这个是广告位开关判断 TJ才有的
        if (TJSDKBase.Instance.GetAdLocState() == BelviNia.TJAndroid.Ads.AdLocation.AdLocState.Open)
        {
            if (!HasCommit)
            {
                CommitPanel.SetActive(true);

            }
        }        
        TJSDKBase.Instance.AnalyzeEvent("dmzpj_click");//游戏点击评价按钮
        #endregion
    }


    /// <summary>
    /// 功能开关：撤销
    /// </summary>
    public void CommitCannel()
    {
        Debug.Log("评论功能隐藏");
        CommitPanel.SetActive(false);
    }

    #endregion

    #region 奖励相关
    public static bool HasCommit
    {
        get { return PlayerPrefs.GetInt("HasCommit", 0) == 1; }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasCommit", 1);
            else
                PlayerPrefs.SetInt("HasCommit", 0);
        }
    }
    public static bool HasGetReward
    {
        get { return PlayerPrefs.GetInt("HasGetReward", 0) == 1; }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGetReward", 1);
            else
                PlayerPrefs.SetInt("HasGetReward", 0);
        }
    }
    /// <summary>
    /// 评论后五分钟奖励
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetReward()
    {
        // 5 * 60 = 300 seconds of scaled time, so time-scale changes stretch or shrink it. If the
        // component is disabled or destroyed first, the reward is left to Start on a later launch.
        yield return new WaitForSeconds(5 *60);
        Debug.Log("获得到奖励");
        GameManager.Gold += 100;
        TJSDKBase.Instance.toastText("恭喜您获得了评价奖励");
        HasGetReward = true;
    }
    #endregion
    
}

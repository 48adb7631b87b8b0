using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏内的额外设置
/// </summary>
public class GameAddSet : MonoBehaviour
{
    public UnityEngine.UI.Image tips;
    public UnityEngine.UI.Text infoText;

    public static GameAddSet instance;
    private void Awake()
    {
        instance = this;
    }
   
    /// <summary>
    /// 打开复活动画
    /// </summary>
    public void ShowReviveInfo(string info)
    {
        // Each call kills any running fade on the same CanvasGroup and restarts from transparent,
        // so a repeated message does not fade in from a half-visible state.
        var cg = tips.gameObject.GetComponent<CanvasGroup>();
        cg.DOKill();
        cg.alpha = 0;
        tips.gameObject.SetActive(true);
        infoText.text = info;
        // SetUpdate(true) runs the fade on unscaled time, so the tip still animates while
        // Time.timeScale is 0.
        cg.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        StopCoroutine("CloseRevive");
        StartCoroutine("CloseRevive");
    }

    /// <summary>
    /// 播放关闭动画
    /// </summary>
    /// <returns></returns>
    IEnumerator CloseRevive()
    {
        // Realtime wait keeps the 1.5 s hold working when the game is paused; ShowReviveInfo stops
        // an earlier CloseRevive, so each message gets its full 1.5 s.
        yield return new WaitForSecondsRealtime(1.5f);
        var reviveCg = tips.gameObject.GetComponent<CanvasGroup>();
        reviveCg.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(()=> 
        {
            tips.gameObject.SetActive(false);
        });
    }

}

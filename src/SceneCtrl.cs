/*
 * Base class for UI panels. It fades a CanvasGroup in on OpenScene and out on CloseScene, then
 * deactivates the panel; both fades ignore Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class SceneCtrl : MonoBehaviour, ICanvasRaycastFilter
{
    [HideInInspector]
    public CanvasGroup cg;
    public CanvasGroup CG
    {
        get
        {
            if (cg == null)
                cg = GetComponent<CanvasGroup>();
            if (cg == null)
                cg = gameObject.AddComponent<CanvasGroup>();
            return cg;
        }
    }

	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera)
	{
        // Clicks reach the panel only at full alpha, so it ignores input while fading.
        return this.CG.alpha == 1;
	}

    /// <summary>
    /// 打开Scene显示效果
    /// </summary>
    public virtual void OpenScene()
    {
        // Killing running tweens stops a pending close from deactivating the reopened panel.
        CG.DOKill();
        CG.alpha = 0;
        gameObject.SetActive(true);
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 关闭scene效果
    /// </summary>
    public virtual void CloseScene()
    {
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}

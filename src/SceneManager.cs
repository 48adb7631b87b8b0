/*
 * Keeps a stack of UI screens on MainCanvas. Awake finds one SceneCtrl child for each SceneName
 * from Game to Gift, sizes the canvas from URAnchor, and builds a transparent full-screen overlay
 * that blocks clicks while it is active. OpenScene pushes a screen onto SceneList, places it in
 * front of earlier screens and just below the overlay, and blocks clicks briefly. CloseScene
 * removes one entry and CloseAll empties the stack, while ChangeTo replaces the whole stack with a
 * single screen. CurrentScene and LastScene read the top two entries of SceneList.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SceneManager : MonoBehaviour
{
    public static SceneManager instance;
    public Transform URAnchor, MainCanvas;
    [HideInInspector]
    public SceneCtrl[] Scenes;
    public enum SceneName
    {
        Game,
        Title,
        Revive,
        SkinShop,
        Explanation,
        GoldShop,
        Gift,
        none
    }
    // 禁止点击
    private GameObject ForbidClickObj;
    /// <summary>
    /// 所有场景变化记录
    /// </summary>
    public static List<SceneName> SceneList = new List<SceneName>();
    /// <summary>
    /// 现在显示的界面
    /// </summary>
    public static SceneName CurrentScene
    {
        get
        {
            if (SceneList.Count == 0)
                return SceneName.none;
            return SceneList[SceneList.Count - 1];
        }
    }
    /// <summary>
    /// 上一个界面
    /// </summary>
    public static SceneName LastScene
    {
        get
        {
            if (SceneList.Count <= 1)
                return SceneName.none;
            return SceneList[SceneList.Count - 2];
        }
    }
    /// <summary>
    /// 下一个界面--用于过度场景赋值
    /// </summary>
    public static SceneName NextScene;
    /// <summary>
    /// 上一个切换了界面
    /// </summary>
    public static SceneName LastChangeScene;

    private void Awake()
    {
        instance = this;

        // Seven slots cover Game through Gift; none has no panel, so passing none to OpenScene
        // indexes past the end of the array.
        Scenes = new SceneCtrl[7];
        for (int i = 0; i < 7; i++)
            Scenes[i] = MainCanvas.Find(((SceneName)i).ToString()).GetComponent<SceneCtrl>();

        // The canvas size is twice the anchor's world position, so with the canvas centered on the
        // origin it reaches out to the anchor; an anchor at (3.6, 6.4) gives 7.2 x 12.8.
        MainCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(URAnchor.position.x, URAnchor.position.y) * 2;

        // 创建禁止点击
        ForbidClickObj = new GameObject();
        ForbidClickObj.name = "ForbidClick";
        // Fully transparent but still an Image, so while it is active it catches pointer raycasts
        // and blocks clicks on the screens beneath it.
        ForbidClickObj.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        // Screen pixels divided by 100: a 1080x1920 screen gives 10.8 x 19.2 units.
        ForbidClickObj.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height) / 100;
        ForbidClickObj.transform.SetParent(MainCanvas);
        ForbidClickObj.transform.SetAsLastSibling();
        // Being the last sibling at z -9.5 places it in front of the stacked screens, whose z goes
        // 0, -2, -4 as the stack grows.
        ForbidClickObj.transform.SetLocalPositionZ(-9.5f);
        ForbidClickObj.SetActive(false);
    }

    #region 场景切换
    /// <summary>
    /// 将场景切换
    /// </summary>
    /// <param name="scenename"></param>
    /// <param name="_action">切换场景完成后回调函数</param>
    public void ChangeTo(SceneName scenename, System.Action _action = null)
    {
        // Records the outgoing screen before the stack is cleared; afterwards the stack holds only
        // the new screen.
        LastChangeScene = CurrentScene;
        CloseAll();
        OpenScene(scenename);
    }
    /// <summary>
    /// Fading version: raises the overlay alpha to 1 over 0.4 s, swaps screens after 0.5 s while
    /// they are covered, runs _action, then fades back to 0 over 0.5 s after a 0.1 s delay and
    /// unblocks clicks when the fade completes.
    /// </summary>
    private IEnumerator IE_ChangeScene(SceneName scenename, System.Action _action = null)
    {
        ForbidClick(true);
        float _a = 0;
        DOTween.To(() => { return _a; }, x => _a = x, 1f, 0.4f).OnUpdate(() => { ForbidClickObj.GetComponent<Image>().SetImageA(_a); });
        yield return new WaitForSeconds(0.5f);
        LastChangeScene = CurrentScene;
        CloseAll();
        OpenScene(scenename);
        if (_action != null)
            _action();
        DOTween.To(() => { return _a; }, x => _a = x, 0f, 0.5f).SetEase(Ease.Linear).SetDelay(0.1f).OnUpdate(() => { ForbidClickObj.GetComponent<Image>().SetImageA(_a); }).OnComplete(() => ForbidClick(false));
    }
    /// <summary>
    /// 打开场景
    /// </summary>
    /// <param name="scenename"></param>
    public void OpenScene(SceneName scenename)
    {
        SceneList.Add(scenename);
        // Each newer screen sits 2 units nearer the camera: the first at z 0, the second at -2,
        // the third at -4.
        Scenes[(int)scenename].transform.SetPositionZ(-SceneList.Count * 2 + 2);
        // childCount - 2 is the slot just before the last child, which keeps the overlay made last
        // sibling in Awake on top.
        Scenes[(int)scenename].transform.SetSiblingIndex(MainCanvas.childCount - 2);
        // Blocks taps for 0.2 s while the screen opens.
        StartCoroutine(CantClick(0.2f));
        Scenes[(int)scenename].OpenScene();
    }
    private IEnumerator CantClick(float t)
    {
        // A visible alpha means a fade is using the overlay; hiding it after 0.2 s would cut the
        // fade's click block short, so this returns early.
        if (ForbidClickObj.GetComponent<Image>().color.a > 0)
            yield break;
        ForbidClick(true);
        yield return new WaitForSeconds(t);
        ForbidClick(false);
    }
    /// <summary>
    /// 禁止玩家点击
    /// </summary>
    /// <param name="isforbid"></param>
    public void ForbidClick(bool isforbid)
    {
        ForbidClickObj.SetActive(isforbid);
    }
    /// <summary>
    /// 关闭指定场景--仅关闭，最底下显示的仍是当前界面
    /// </summary>
    /// <param name="scenename"></param>
    public void CloseScene(SceneName scenename)
    {
        // Closing a screen that is not in the stack does nothing; Remove drops only the first
        // matching entry if a screen was pushed twice.
        if (!SceneList.Contains(scenename))
            return;
        Scenes[(int)scenename].CloseScene();
        SceneList.Remove(scenename);
    }
    /// <summary>
    /// 关闭所有界面
    /// </summary>
    public void CloseAll()
    {
        foreach (SceneName item in SceneList)
        {
            Scenes[(int)item].CloseScene();
        }
        // After clearing, CurrentScene reports none until the next OpenScene.
        SceneList.Clear();
    }
    #endregion
}

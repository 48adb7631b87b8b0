/*
 * Drives the in-game panel. Each enable subscribes to game over, shows the tutorial on early
 * entries, waits for the Game scene before firing the start event, and then reveals the score.
 * Dragging sets a target for the circle's joint, and game over flashes a white overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameScene : SceneCtrl {
    public Circle TargetCircle;
    public Image WhiteShine;
    public GameObject ScoreObj;

    private Vector3 StartV3;
    private Vector3 StartTouchV3;
    public Sprite[] BgmSprite;


    /// <summary>
    /// Sprite 0 marks music on and sprite 1 marks it off, so BgmSprite needs at least two entries.
    /// </summary>
    void Awake()
    {
        if (AudioManager.MusicSwitch)
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[0];
        }
        else
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[1];
        }
        
        Debug.Log("----TitleScene--------Awake--------");
    }
    void OnEnable()
    {
        // The handler is removed in OnDisable, so re-enabling the panel never adds GameOver twice.
        GameCtrl.GameOverEvent += GameOver;
        StartCoroutine(IE_EnterGame());
        Debug.Log("展示banner");
        TJSDKBase.Instance.CloseBanner();
        if (TJSDKBase.Instance.IsBannerReady())
        {
            TJSDKBase.Instance.ShowBanner();
        }

        PushIconPanel.Instance.PushIconClose();
        WXMiniDemo.Instance.HideIcon();
    }

    public void BgmSwitch()
    {
        AudioManager.MusicSwitch = !AudioManager.MusicSwitch;
        if (AudioManager.MusicSwitch)
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[0];
        }
        else
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[1];
        }
    }
    IEnumerator IE_EnterGame()
    {
        // When FirstStart reads 0 or 1, the tutorial opens and the counter is raised to 1 or 2;
        // from the third entry on, the tutorial is skipped.
        if (PlayerPrefs.GetInt("FirstStart", 0) < 2)
        {
            PlayerPrefs.SetInt("FirstStart", PlayerPrefs.GetInt("FirstStart") + 1);
            SceneManager.instance.OpenScene(SceneManager.SceneName.Explanation);
        }
        // Polls every 0.2 s until Game is the current scene, for example after the tutorial
        // closes.
        while (SceneManager.CurrentScene != SceneManager.SceneName.Game)
            yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(0.2f);
        if (!GameCtrl.Bo_GameStart)
            GameCtrl.GameStartEvent();
        ScoreObj.SetActive(true);
    }

    void OnDisable()
    {
        GameCtrl.GameOverEvent -= GameOver;
        ScoreObj.SetActive(false);
    }

    void GameOver()
    {
        WhiteShine.enabled = true;
        // Fades the overlay to 0.3 alpha and back as a two-loop yoyo, 1 s in total, then hides it.
        WhiteShine.DOFade(0.3f, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() => { WhiteShine.enabled = false; });
    }

    public void PointDown()
    {
    }

    public void BeginDrag()
    {
        StartV3 = TargetCircle.transform.position;
        StartTouchV3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void Drag()
    {
        if (!GameCtrl.Bo_GameStart)
            return;
        Vector2 v = StartV3 + Camera.main.ScreenToWorldPoint(Input.mousePosition) - StartTouchV3;
        // The target lies 60% past v along the gap from the circle: a circle at (0,0) and v at
        // (1,0) give (1.6,0).
        TargetCircle.Tjoint.target = v + (v - (Vector2)TargetCircle.transform.position) * 0.6f;
    }

    public void EndDrag()
    {
    }
}

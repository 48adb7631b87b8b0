/*
 * Starts the game and holds its global values: score, best score, gold and the balloon skin ID.
 * Awake sets input and frame rate, loads settings, shows or hides the FPS panel and loads
 * localization. Start then runs the first-launch and once-per-day checks, activates the game root
 * and opens the Title screen through SceneManager. Best score, gold and skin ID are stored in
 * PlayerPrefs, while Score lives only in memory. The Score, ScoreRecord and Gold setters raise
 * CheckDataEvent with the matching DataType so displays can refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject GameObj, GUI_FPS;

    public static int gameCount;

    // 1分
    public static int _score;
    /// <summary>
    /// Kept only in memory; the setter raises CheckDataEvent on every assignment, even when the
    /// value is unchanged.
    /// </summary>
    public static int Score
    {
        get { return _score; }
        set
        {
            _score = value;
            if (CheckDataEvent != null) CheckDataEvent(DataType.Score);
        }
    }
    /// <summary>
    /// Tells CheckDataEvent listeners which value changed; ShowGameData compares it with its own
    /// Type and ignores the others.
    /// </summary>
    public enum DataType
    {
        Score,
        ScoreRecord,
        Gold
    }
    // 2皮肤类
    // 气球皮肤
    public static int BalloonSkinID
    {
        get
        {
            return PlayerPrefs.GetInt("BalloonSkinID", 0);
        }
        // Saving the ID also calls Balloon.instance.CheckSkin, so a Balloon instance must already
        // exist before anything assigns this.
        set
        {
            PlayerPrefs.SetInt("BalloonSkinID", value);
            Balloon.instance.CheckSkin();
        }
    }
    // 最高分
    public static int ScoreRecord
    {
        set { PlayerPrefs.SetInt("ScoreRecord", value); if (CheckDataEvent != null) CheckDataEvent(DataType.ScoreRecord); }
        get { return PlayerPrefs.GetInt("ScoreRecord", 0); }
    }
    // 金币
    public static int Gold
    {
        set { PlayerPrefs.SetInt("Gold", value); if (CheckDataEvent != null) CheckDataEvent(DataType.Gold); }
        get { return PlayerPrefs.GetInt("Gold", 0); }
    }

    /// <summary>
    /// Raised by the Score, ScoreRecord and Gold setters; subscribers remove themselves when
    /// disabled, as ShowGameData does.
    /// </summary>
    public static Action<DataType> CheckDataEvent;

    private void Awake()
    {
        instance = this;
        // 主动关闭多点触控
        Input.multiTouchEnabled = false;
        // 目标帧率60
        Application.targetFrameRate = 60;
        // 初始化设置文件
        DataManager.Init();
        // DataManager.Init has to run first: both the ShowFPS flag here and LanguageManager.Init
        // read DataManager.mGameSettings.
        GUI_FPS.SetActive(DataManager.mGameSettings.ShowFPS);
        // 初始化本地化设置
        LanguageManager.Init();

        // Sets shareId to -1, which is neither of the listed share ids 3 and 4.
        shareId = -1;
    }

    private void Start()
    {
        // 检查公共事件
        CheckCommonEvents();

        // 场景控制器
        GameObj.SetActive(true);
        // Title becomes the first entry in SceneManager's screen stack; SceneManager.instance is
        // already set because Unity runs Awake before any Start for objects active at load.
        SceneManager.instance.OpenScene(SceneManager.SceneName.Title);
    }


    private void Update()
    {
        // 退出
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("退出游戏");
            // KeyCode.Escape is also what Unity reports for the Android back key.
            TJSDKBase.Instance.QuitGame();
        }
    }


    #region 程序开始事件
    /// <summary>
    /// 检查公共事件
    /// </summary>
    private void CheckCommonEvents()
    {
        // 第一次进入游戏
        if (!PlayerPrefs.HasKey("FirstGame"))
            FirstGame();
        // 每日初始化
        CheckDailyInit(true);
    }
    /// <summary>
    /// 每日初始化
    /// </summary>
    /// <param name="local">用本地时间</param>
    private void CheckDailyInit(bool local = true)
    {
        // This runs as a coroutine because the non-local path waits on a web request, so the daily
        // check can finish after Start has returned.
        StartCoroutine(GetTime(local));
    }
    private string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";
    private IEnumerator GetTime(bool local)
    {
        // With local false, the time comes from the web time service and falls back to the device
        // clock on an error; either way the text must split into six integer fields.
        if (!local)
        {
            WWW www = new WWW(timeURL);
            while (!www.isDone)
                yield return www;
            if (www.error == null)
                SplitTime(www.text);
            else
                SplitTime(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
        }
        else
            SplitTime(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));

        // Seconds value for midnight of the parsed day, so every moment in one day gives the same
        // number. DailyInit runs only when this is greater than the stored DailyInit value, which
        // means at most once per day and never when the clock goes backwards.
        int _i = MyFunction.ConvertDateTimeInt(new DateTime(year, month, day, 0, 0, 0));
        if (_i > PlayerPrefs.GetInt("DailyInit", 0))
        {
            DailyInit();
            PlayerPrefs.SetInt("DailyInit", _i);
        }
    }
    /// <summary>
    /// Filled by SplitTime; only year, month and day are used to build the daily key.
    /// </summary>
    private int year, month, day, hour, min, sec;
    /// <summary>
    /// Turns '-', space and ':' into one separator and reads six fields in order. Fewer than six
    /// fields throws IndexOutOfRangeException, and a field that is not a number throws
    /// FormatException.
    /// </summary>
    private void SplitTime(string dateTime)
    {
        dateTime = dateTime.Replace("-", "|");
        dateTime = dateTime.Replace(" ", "|");
        dateTime = dateTime.Replace(":", "|");
        string[] _showTimes = dateTime.Split('|');
        year = int.Parse(_showTimes[0]);
        month = int.Parse(_showTimes[1]);
        day = int.Parse(_showTimes[2]);
        hour = int.Parse(_showTimes[3]);
        min = int.Parse(_showTimes[4]);
        sec = int.Parse(_showTimes[5]);
    }

    #region 游戏数据
    /// <summary>
    /// 第一次启动游戏
    /// </summary>
    private void FirstGame()
    {
        // Runs only when the FirstGame key is missing; setting that key stops it from running
        // again on later launches.
        PlayerPrefs.SetInt("BalloonSkin0", 0);
        PlayerPrefs.SetInt("FirstGame", 1);
    }
    #endregion

    #region 场景检查
    /// <summary>
    /// 每日更新
    /// </summary>
    private void DailyInit()
    {
        // Deleting this key resets whatever per-day state is kept under GoldShopBuy1, once for
        // each new day.
        PlayerPrefs.DeleteKey("GoldShopBuy1");
    }
    #endregion
    #endregion

    /// <summary>
    /// 分享id
    /// 3:复活
    /// 4:消除全部障碍物
    /// </summary>
    public static int shareId = 3;
}

/*
 * Runs the round: while the game is started it turns elapsed time into score, and it answers the
 * static init, start and game-over events that other components also listen to. Stages are prefab
 * instances spawned at height 10. The IDs used in the current run are kept in StageIDList, and a
 * separate pool hands out random stage IDs without repeats. After game over it waits 1.5 s, then
 * opens the Revive scene if Bo_GameRevive is true and the player got far enough; otherwise it
 * resets the round and returns to the title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 游戏控制器
/// </summary>
public class GameCtrl : MonoBehaviour
{
    public static GameCtrl instance;

    //上升速度
    public static float RiseSpeed=2.2f;

    //生成敌人父物体引用(这个引用大部分时候为空)
    public static Transform EnemyGroup;

    //预制体引用
    public Stage[] PrefStage;
    //玩家获分
    private float score;
    //游戏均层级数
    public static Stage CurrentStage;
    public static int StageNum;

    //是否允许复活
    public static bool Bo_GameRevive=true;
    //游戏是否开始
    public static bool Bo_GameStart;

    //游戏初始化的委托
    public static System.Action GameInitEvent;
    //开始游戏的委托
    public static System.Action GameStartEvent;
    //游戏结束的委托
    public static System.Action GameOverEvent;

    //游戏环境敌人类型：休眠，障碍，苏醒
    public enum EnemyStyle
    {
        Sleep,
        Obstacle,
        Awake
    };

    //生成的关卡ID集合
    private List<int> StageIDList =new List<int>();
    //已经传入关卡ID
    private List<int> TotalIDList = new List<int>();

    void Awake()
    {
        instance = this;
        // Called directly because Awake runs before OnEnable adds GameInit to GameInitEvent.
        GameInit();
    }
    
    private void OnEnable()
    {
        GameStartEvent += GameStart;
        GameOverEvent += GameOver;
        GameInitEvent += GameInit;
    }
    private void OnDisable()
    {
        GameStartEvent -= GameStart;
        GameOverEvent -= GameOver;
        GameInitEvent -= GameInit;
    }
    private void Update()
    {
        if (Bo_GameStart)
        {
            // Adds 10 points per second of scaled time; the float keeps fractions, e.g. 3.55 s
            // gives 35.
            score += Time.deltaTime * 10;
            GameManager.Score = (int)score;
        }

    }

    #region 游戏状态
    private void GameInit()
    {
        if (EnemyGroup != null)
        {
            Destroy(EnemyGroup.gameObject);
        }
        EnemyGroup = new GameObject("EnemyGroup").transform;
        EnemyGroup.SetParent(transform);

        // When Bo_GameRevive is false the run continues. A current stage still above -10 in local
        // height is dropped from the count and the ID list, then the last stage left in the list
        // is rebuilt and play resumes at once.
        if (!Bo_GameRevive)//死了之后可以继续游戏
        {
            //下面关卡一直被销毁
            if (CurrentStage.BG.transform.localPosition.y > -10)
            {
                StageNum--;
                StageIDList.RemoveAt(StageIDList.Count - 1);
            }
            StageNum--;
            CreatStage(StageIDList[StageIDList.Count - 1]);

            Bo_GameStart = true;

        }
        else
        {
            score = 0;
            Bo_GameRevive = true;
            StageNum = 0;
            CreatStage(0);
            StageIDList.Clear();
        }
    }
    //游戏开始
    public void GameStart()
    {
        GameManager.Score = 0;
        Bo_GameStart = true;
    }
    //游戏结束
    void GameOver()
    {
        Bo_GameStart = false;
        StartCoroutine(IE_GameOver());
    }

    IEnumerator IE_GameOver()
    {
        yield return new WaitForSeconds(1.5f);
        if (Bo_GameRevive)
        {
            // && binds tighter than ||, so StageNum above 1 allows a revive. StageNum 1 allows one
            // only once that stage has scrolled below -10: a height of -12 opens Revive, while -5
            // goes to the title.
            if (CurrentStage.BG.transform.localPosition.y < -10 && StageNum == 1 || StageNum > 1)
            {
                SceneManager.instance.OpenScene(SceneManager.SceneName.Revive);                
            }
            else
            {
                Bo_GameRevive = true;
                GameInitEvent();
                SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
            }
        }
        else
        {
            Bo_GameRevive = true;
            GameInitEvent();
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
        }
        
    }


    #endregion
    #region 关卡相关
    //获取随机关卡的ID
    public int GetRandomStageID()
    {
        //如果id为空的话
        if (TotalIDList.Count == 0)
        {
            //将id全部读取到生成关卡部分
            for (int i = 1; i < PrefStage.Length; ++i)
            {
                // Stage 0 is left out of the pool, and each ID from 1 to Length - 1 is drawn once
                // before the pool refills; for example, 4 prefabs give 1, 2 and 3 in random order.
                // PrefStage needs at least two entries for the pool to be non-empty.
                TotalIDList.Add(i);
            }
        }

        int randomIndex = Random.Range(0, TotalIDList.Count);
        int stageId = TotalIDList[randomIndex];
        //已生成的关卡进行移除
        TotalIDList.RemoveAt(randomIndex);
        return stageId;
    }

    //生成关卡
    public void CreatStage(int id)
    {
        StageIDList.Add(id);
        CurrentStage = Instantiate(PrefStage[id], new Vector3(0, 10, 0), Quaternion.identity);
    }
    #endregion
}

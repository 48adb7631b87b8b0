/*
 * Moves one stage segment down at GameCtrl.RiseSpeed while the game runs. A segment created after
 * the game has started gets the next stage number, a random background colour and a one-time gold
 * reward once it falls below -15. The current segment spawns the next one after passing -Height. A
 * segment is destroyed 20 units further down, or when the game is initialised again.
 */
using UnityEngine;

public class Stage : MonoBehaviour
{
    public float Height;
    public SpriteRenderer BG;
    public GameObject EnemyGroup;
    public TextMesh StageNum; 
    bool AddGold;

    void Start()
    {
        // Widens the background by the anchor's x over 3.6 but never narrows it; an anchor at x
        // 4.5 scales it by 1.25.
        BG.transform.SetLocalScaleX(BG.transform.localScale.x * Mathf.Max(1, SceneManager.instance.URAnchor.position.x / 3.6f));
        if (GameCtrl.Bo_GameStart)
        {
            AddGold = true;
            GameCtrl.StageNum++;
            StageNum.text = GameCtrl.StageNum.ToString();
            StageNum.transform.SetParent(BG.transform);
            // Random.Range with int bounds excludes the upper bound, so each channel falls in 92
            // to 224.
            BG.color = new Color32((byte)Random.Range(92,225), (byte)Random.Range(92, 225), (byte)Random.Range(92, 225), 255);
        }
        else {
            // A segment made before the start is shifted down by how far the anchor's y exceeds
            // 6.4, for example by 0.6 for an anchor at 7.0.
            BG.transform.SetLocalPositionY(BG.transform.localPosition.y - Mathf.Max(0,SceneManager.instance.URAnchor.position.y - 6.4f));
            GameCtrl.GameStartEvent += GameStart;
        }
    }

    void OnEnable()
    {
        GameCtrl.GameInitEvent += Recovery;
    }

    void OnDisable()
    {
        GameCtrl.GameInitEvent -= Recovery;
        GameCtrl.GameStartEvent -= GameStart;
    }

    void Update()
    {
        if (!GameCtrl.Bo_GameStart)
        {
            return; 
        }
         

        if (AddGold)
        {
            if (BG.transform.localPosition.y < -15f)
            {
                Balloon.instance.AddGold();
                AddGold = false;
            }
        }

        BG.transform.Translate(Vector3.down  * GameCtrl.RiseSpeed * Time.deltaTime);

        if (BG.transform.localPosition.y < -Height && GameCtrl.CurrentStage == this)
        {
            GameCtrl.instance.CreatStage(GameCtrl.instance.GetRandomStageID());
        }
        else if (BG.transform.localPosition.y < -Height - 20)
        {
            Destroy(gameObject);
        }
    }

    void Recovery() {
        Destroy(gameObject);
    }

    void GameStart() {
        EnemyGroup.SetActive(true);
    }
}

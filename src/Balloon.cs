/*
 * Drives the player balloon's reaction to the game's init and game-over events. Touching anything
 * not tagged Circle while the skin is visible raises the game-over event, which hides the skin and
 * flashes the explosion before turning off the collider; the init event brings both back. It also
 * plays the skin animation picked by GameManager.BalloonSkinID and pops the diamond icon when gold
 * is added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 小球
/// </summary>
public class Balloon : MonoBehaviour
{
    public static Balloon instance;
    public GameObject Explode;
    public SpriteRenderer Skin;
    public Transform Diamond;


    private void Awake()
    {
        instance = this;
        CheckSkin();

    }
    private void OnEnable()
    {
        GameCtrl.GameOverEvent += GameOver;
        GameCtrl.GameInitEvent += Init;
    }
    private void OnDisable()
    {
        GameCtrl.GameOverEvent -= GameOver;
        GameCtrl.GameInitEvent -= Init;
    }
    private void Init()
    {
        GetComponent<PolygonCollider2D>().enabled = true;
        Skin.enabled = true;
        Explode.SetActive(false);
    }

    /// <summary>
    /// 游戏结束时小球关闭物理组件
    /// </summary>
    private void GameOver()
    {
        Skin.enabled = false;
        StartCoroutine(IE_Explode());
    }

    public void AddGold()
    {
        GameManager.Gold++;
        Diamond.localScale = Vector3.zero;
        // The diamond grows from 0 to full size in 0.2 s, stays 0.5 s, then shrinks back in 0.2 s,
        // about 0.9 s in all.
        Diamond.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(()=> 
        {
            Diamond.DOScale(Vector3.zero, 0.2f).SetDelay(0.5f).SetEase(Ease.InBack);
        });
    }

    public void CheckSkin()
    {
        GetComponent<Animator>().Play("Balloon"+GameManager.BalloonSkinID);
    }

    IEnumerator IE_Explode()
    {
        Explode.SetActive(true);
        // The collider stays on for 0.125 s after the explosion starts, then goes off together
        // with the explosion object.
        yield return new WaitForSeconds(0.125f);
        GetComponent<PolygonCollider2D>().enabled = false;
        Explode.SetActive(false);
    }
    //判断是否碰到之外的东西
    private void OnCollisionEnter2D(Collision2D other)
    {
        //如果碰到的不是圆环，并且小球是显示的
        if (!other.gameObject.CompareTag("Circle")&&Skin.enabled)
        {
            GameCtrl.GameOverEvent();
        }
    }
}

/*
 * Moves one hazard according to its Style. Sleep and Obstacle bodies start with no gravity and
 * drift down at RiseSpeed. A sleeping body turns Awake once its velocity changes from that drift,
 * it falls below WakeHeight, or ForceHeight launches it. On the game-over event, bodies without
 * gravity freeze and the others slow down; any enemy below y = -15 is destroyed.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 敌方导弹
/// </summary>
public class Enemy : MonoBehaviour
{
    public GameCtrl.EnemyStyle Style;
    public float WakeHeight = -100f;
    public float ForceHeight = -100f;
    public float SleepAngularVelocity;
    public float StartAngularVelocity;
    public Vector2 Force;
    private float StartGravity;


    private Rigidbody2D _rb2d;
    private Rigidbody2D RB2D
    {
        get {
            if(!_rb2d)
            {
                _rb2d = GetComponent<Rigidbody2D>();
            }
            return _rb2d;
        }
    }
    private void OnEnable()
    {
        GameCtrl.GameOverEvent += GameOver;
        StartGravity = RB2D.gravityScale;
        CheckStyle();
    }
    private void OnDisable()
    {
        GameCtrl.GameOverEvent -= GameOver;
    }
    private void Update()
    {
        if (Style == GameCtrl.EnemyStyle.Sleep)
        {
            // -100 marks a height as unused; a body is destroyed at -15 long before it could pass
            // -100.
            if (ForceHeight!= -100f)
            {
                if (transform.position.y < ForceHeight)
                {
                    RB2D.angularVelocity = StartAngularVelocity;
                    RB2D.velocity = Force;
                }
            }            
            // With RiseSpeed 2.2 a sleeper moves at (0, -2.2). A hit or the Force set above
            // changes that, so the body wakes in the same frame and moves under EnemyGroup.
            if (RB2D.velocity != new Vector2(0, -GameCtrl.RiseSpeed)||transform.position.y<WakeHeight)
            {
                Style = GameCtrl.EnemyStyle.Awake;
                RB2D.gravityScale = StartGravity;
                transform.SetParent(GameCtrl.EnemyGroup);
            }
        }
        if (transform.position.y < -15)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 游戏结束后逐渐减速
    /// </summary>
    private void GameOver()
    {
        if (RB2D.gravityScale == 0)
        {
            RB2D.bodyType = RigidbodyType2D.Static;
        }
        else
        {
            float t = 1;
            // The tween only paces the slowdown: each update multiplies gravity, velocity and spin
            // by 0.95. For example, about 60 updates over the 1 s at 60 fps leave roughly 5
            // percent. SetLink ends the tween with the GameObject.
            DOTween.To(() => t, x => t = x, 0, 1).OnUpdate(() =>
            {
                RB2D.gravityScale *= 0.95f;
                RB2D.velocity *= 0.95f;
                RB2D.angularVelocity *= 0.95f;
            }).SetLink(gameObject);
        }
    }

    private void CheckStyle()
    {
        switch (Style)
        {
            case GameCtrl.EnemyStyle.Sleep:
                RB2D.gravityScale = 0;
                RB2D.angularVelocity = SleepAngularVelocity;
                RB2D.velocity = new Vector2(0, -GameCtrl.RiseSpeed);
                break;
            case GameCtrl.EnemyStyle.Obstacle:
                RB2D.gravityScale = 0;
                RB2D.velocity = new Vector2(0, -GameCtrl.RiseSpeed);
                break;
        }
    }
}

/*
 * Plays rounds of the game through Play.Launch and engine time: starting from the title, scoring
 * and dragging, drawing stages, enemy behaviour, losing, and each way of reviving. The revive
 * screen keeps its rolled way in a private reviveState field, which the tests read and overwrite
 * by reflection before Continue so that each way can be forced. LoseAtStageOne leaves a lost round
 * with the revive screen open.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneManager.SceneName;

public class RoundTests
{
    static ReviveScene Revive()
    {
        return Play.Screen<ReviveScene>(SceneManager.SceneName.Revive);
    }

    /// <summary>
    /// Plays until the current stage is far enough down to offer a revive, then loses.
    /// </summary>
    static void LoseAtStageOne()
    {
        // The 1.6 s after the hit is enough for the revive screen to open, as the tests that call
        // this assert.
        Play.Launch();
        Play.StartRound();
        Engine.Run(10);
        Play.HitBalloon();
        Engine.Run(1.6f);
    }

    /// <summary>
    /// The way of reviving that the screen rolled.
    /// </summary>
    static readonly FieldInfo Way = typeof(ReviveScene).GetField("reviveState", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// Overwriting the roll makes Continue act on the given way instead of the random one.
    /// </summary>
    static void SetWay(ReviveState way)
    {
        Way.SetValue(Revive(), way);
    }

    [Fact]
    public void RoundScoresDragsScrollsAndPaysGold()
    {
        Play.Launch();
        // The first game stops at the how-to-play screen; closing it and waiting 0.5 s starts the
        // round.
        Play.Screen<TitleScene>(Title).ChangeToGame();
        Engine.Step();
        Assert.Equal(Explanation, SceneManager.CurrentScene);
        Play.Screen<ExplanationScene>(Explanation).Close();
        Engine.Run(0.5f);
        Assert.True(GameCtrl.Bo_GameStart);

        // Two seconds of play add 19 to 21 points, about ten per second.
        int score = GameManager.Score;
        Engine.Run(2);
        Assert.InRange(GameManager.Score - score, 19, 21);

        var game = Play.Screen<GameScene>(Game);
        // A drag of 100 pixels to the right from (360, 640) sets the ring's joint target x to 1.6.
        Input.mousePosition = new Vector3(360, 640, 0);
        game.BeginDrag();
        Input.mousePosition = new Vector3(460, 640, 0);
        game.Drag();
        Assert.Equal(1.6f, game.TargetCircle.Tjoint.target.x, 3);

        // Twelve more seconds reach stage 2, whose label reads 2, and by then 1 gold has been
        // paid.
        Engine.Run(12);
        Assert.Equal(2, GameCtrl.StageNum);
        Assert.Equal("2", GameCtrl.CurrentStage.StageNum.text);
        Assert.Equal(1, GameManager.Gold);
    }

    [Fact]
    public void HowToPlayShowsOnTheFirstTwoGamesOnly()
    {
        Play.Launch();
        // FirstStart at 2 counts two earlier games, so the how-to-play screen is skipped and the
        // round is running 0.5 s later.
        PlayerPrefs.SetInt("FirstStart", 2);
        Play.Screen<TitleScene>(Title).ChangeToGame();
        Engine.Run(0.5f);
        Assert.Equal(Game, SceneManager.CurrentScene);
        Assert.True(GameCtrl.Bo_GameStart);
    }

    [Fact]
    public void StagesAreDrawnWithoutRepeatUntilAllWereUsed()
    {
        Play.Launch();
        // Each pair of draws holds ids 1 and 2 once each, in either order, so an id does not
        // repeat until both have been used.
        var ids = Enumerable.Range(0, 4).Select(i => GameCtrl.instance.GetRandomStageID()).ToArray();
        Assert.Equal(new[] { 1, 2 }, ids.Take(2).OrderBy(i => i));
        Assert.Equal(new[] { 1, 2 }, ids.Skip(2).OrderBy(i => i));
    }

    [Fact]
    public void EnemiesSleepBlockFallAndWake()
    {
        Play.Launch();
        // Enemies exist only once a round has started.
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Play.StartRound();
        var sleeper = Play.Find<Enemy>("Sleeper");
        var obstacle = Play.Find<Enemy>("Obstacle");
        Assert.Equal(GameCtrl.EnemyStyle.Sleep, sleeper.Style);

        // After 2 s the sleeper wakes, moves under EnemyGroup and falls with gravity 1, while the
        // obstacle sinks at RiseSpeed.
        Engine.Run(2);
        Assert.Equal(GameCtrl.EnemyStyle.Awake, sleeper.Style);
        Assert.Equal(GameCtrl.EnemyGroup, sleeper.transform.parent);
        Assert.Equal(1, sleeper.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(GameCtrl.EnemyStyle.Obstacle, obstacle.Style);
        Assert.Equal(-GameCtrl.RiseSpeed, obstacle.GetComponent<Rigidbody2D>().velocity.y);

        // A second stage 1 is created; its sleeper wakes within 4.5 s and ends up left of x 0.
        GameCtrl.instance.CreatStage(1);
        Engine.Step();
        var pushed = Object.FindObjectsOfType<Enemy>().First(e => e.Style == GameCtrl.EnemyStyle.Sleep);
        Engine.Run(4.5f);
        Assert.Equal(GameCtrl.EnemyStyle.Awake, pushed.Style);
        Assert.True(pushed.transform.position.x < 0);

        // Three more seconds later the first sleeper has been destroyed, and the destroyed object
        // compares as false.
        Engine.Run(3);
        Assert.False(sleeper);
    }

    [Fact]
    public void LauncherFiresItsBullet()
    {
        Play.Launch();
        Play.StartRound();
        // Stage 2 holds the launcher, and within 1.1 s a Bullet clone appears among the enemies.
        GameCtrl.instance.CreatStage(2);
        Engine.Run(1.1f);
        Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => e.name == "Bullet(Clone)");
    }

    [Fact]
    public void HitEndsTheRoundAndTheTitleSavesTheBest()
    {
        Play.Launch();
        Play.StartRound();
        Engine.Run(1);
        var obstacle = Play.Find<Enemy>("Obstacle").GetComponent<Rigidbody2D>();
        var sleeper = Play.Find<Enemy>("Sleeper").GetComponent<Rigidbody2D>();
        sleeper.velocity = new Vector2(1, 0);
        Engine.Step();
        Play.HitBalloon();

        // The hit stops the round at once: the skin is hidden, the explosion and white flash show,
        // and the obstacle becomes static.
        Assert.False(GameCtrl.Bo_GameStart);
        Assert.False(Balloon.instance.Skin.enabled);
        Assert.True(Balloon.instance.Explode.activeSelf);
        Assert.True(Play.Screen<GameScene>(Game).WhiteShine.enabled);
        Assert.Equal(RigidbodyType2D.Static, obstacle.bodyType);
        // Within 1 s the moving sleeper's gravity falls below 0.1 and the balloon's collider is
        // turned off.
        Engine.Run(1);
        Assert.True(sleeper.gravityScale < 0.1f);
        Assert.False(Balloon.instance.GetComponent<PolygonCollider2D>().enabled);

        int score = GameManager.Score;
        // By 1.6 s after the hit the title is back, the round's score has become the best, and the
        // commit panel is open.
        Engine.Run(0.6f);
        Assert.Equal(Title, SceneManager.CurrentScene);
        Assert.Equal(score, GameManager.ScoreRecord);
        Assert.True(Commit.instance.CommitPanel.activeSelf);
    }

    [Fact]
    public void OnlyALowerScoreKeepsTheBestAndTheRingDoesNotHurt()
    {
        Play.Launch();
        // A best of 1000 is above what this short round scores, so it must stay.
        PlayerPrefs.SetInt("ScoreRecord", 1000);
        Play.StartRound();
        // Touching the ring's solid collider does not end the round.
        Engine.Contact(Balloon.instance.GetComponent<PolygonCollider2D>(), Play.Find<Circle>("Circle").GetComponent<PolygonCollider2D>());
        Assert.True(GameCtrl.Bo_GameStart);
        Play.HitBalloon();
        Engine.Run(1.6f);
        Assert.Equal(1000, GameManager.ScoreRecord);
    }

    [Fact]
    public void RingTriggerRestoresTheJointSpring()
    {
        Play.Launch();
        var circle = Play.Find<Circle>("Circle");
        // The lowered frequency goes back to 20 when the balloon touches the ring's trigger.
        circle.Tjoint.frequency = 3;
        Engine.Contact(circle.GetComponents<Collider2D>().First(c => c.isTrigger), Balloon.instance.GetComponent<PolygonCollider2D>());
        Assert.Equal(20, circle.Tjoint.frequency);
    }

    [Fact]
    public void ReviveCountsDownAndContinuesAtTheLastStage()
    {
        LoseAtStageOne();
        Assert.Equal(SceneManager.SceneName.Revive, SceneManager.CurrentScene);
        int stage = GameCtrl.StageNum;
        int score = GameManager.Score;
        var revive = Revive();
        // The No button stays at scale 0 for the first 1.5 s and has grown by 2.5 s, while the
        // timer circle drains below 0.8.
        Engine.Run(1.5f);
        Assert.Equal(0, revive.NoObj.transform.localScale.x);
        Engine.Run(1);
        Assert.True(revive.NoObj.transform.localScale.x > 0);
        Assert.True(revive.TimeCircle.fillAmount < 0.8f);

        // videoWatched has been true since launch, so the ad way resumes at the same stage with no
        // score lost and shows the balloon again.
        SetWay(ReviveState.Ads);
        revive.Continue();
        Engine.Step();
        Assert.True(GameCtrl.Bo_GameStart);
        Assert.Equal(Game, SceneManager.CurrentScene);
        Assert.Equal(stage, GameCtrl.StageNum);
        Assert.True(GameManager.Score >= score);
        Assert.True(Balloon.instance.Skin.enabled);
    }

    [Fact]
    public void RevivedStageThatHadJustAppearedStepsBackOne()
    {
        Play.Launch();
        Play.StartRound();
        // Steps one frame at a time, capped at 2000, until stage 2 appears, then one more, so the
        // loss comes just as that stage appears and reviving puts StageNum back to 1.
        for (int i = 0; i < 2000 && GameCtrl.StageNum < 2; i++)
            Engine.Step();
        Engine.Step();
        Play.HitBalloon();
        Engine.Run(1.6f);
        SetWay(ReviveState.Revive);
        Revive().Continue();
        Engine.Step();
        Assert.Equal(1, GameCtrl.StageNum);
    }

    [Fact]
    public void TheRollSetsTheImageOfItsWay()
    {
        LoseAtStageOne();
        // The image is picked by the way's number: 0 shows revive/2, 1 revive/1, 2 revive/3 and 3
        // revive/0.
        var way = (ReviveState)Way.GetValue(Revive());
        string[] images = { "revive/2", "revive/1", "revive/3", "revive/0" };
        Assert.Equal(images[(int)way], Revive().ReviveImage.sprite.name);
    }

    [Fact]
    public void EachWayOfRevivingPaysItsDueOncePerRound()
    {
        LoseAtStageOne();
        // The gold way pays 10 gold and logs the message with it.
        SetWay(ReviveState.Gold);
        string log = Play.Log(() => Revive().Continue());
        Assert.Equal(10, GameManager.Gold);
        Assert.Contains("恭喜获得10金币", log);
        // A second loss in the same round goes to the title instead of the revive screen, so a
        // revive is offered once per round.
        Engine.Run(5);
        Play.HitBalloon();
        Engine.Run(1.6f);
        Assert.Equal(Title, SceneManager.CurrentScene);

        LoseAtStageOne();
        // The language way shows a tip that is gone within 2 s, and the round is running again.
        SetWay(ReviveState.Language);
        Revive().Continue();
        Assert.True(GameAddSet.instance.tips.gameObject.activeSelf);
        Assert.NotEmpty(GameAddSet.instance.infoText.text);
        Engine.Run(2);
        Assert.False(GameAddSet.instance.tips.gameObject.activeSelf);
        Assert.True(GameCtrl.Bo_GameStart);
    }

    [Fact]
    public void WithNoAdTheReviveScreenStaysUntilItTimesOut()
    {
        LoseAtStageOne();
        SetWay(ReviveState.Ads);
        // With no ad, Continue only logs the no-ad message; the screen stays and the round stays
        // stopped until the 10.5 s timeout returns to the title.
        TJSDKBase.Instance.videoWatched = false;
        string log = Play.Log(() => Revive().Continue());
        Assert.Contains("暂无广告", log);
        Assert.Equal(SceneManager.SceneName.Revive, SceneManager.CurrentScene);
        Assert.False(GameCtrl.Bo_GameStart);
        Engine.Run(10.5f);
        Assert.Equal(Title, SceneManager.CurrentScene);
    }

    [Fact]
    public void NoOrTimeOutStartsANewGameOnTheTitle()
    {
        LoseAtStageOne();
        // No goes to the title and resets the stage count to 0.
        Revive().No();
        Engine.Step();
        Assert.Equal(Title, SceneManager.CurrentScene);
        Assert.Equal(0, GameCtrl.StageNum);

        // A Continue in an earlier round does not keep a later revive screen from timing out.
        LoseAtStageOne();
        SetWay(ReviveState.Revive);
        Revive().Continue();
        Engine.Run(5);
        Play.HitBalloon();
        Engine.Run(2);
        // A fresh round after the revived one still offers a revive, and that screen times out on
        // its own, closes, and resets the stage count.
        Play.StartRound();
        Engine.Run(10);
        Play.HitBalloon();
        Engine.Run(1.6f);
        Assert.Equal(SceneManager.SceneName.Revive, SceneManager.CurrentScene);
        Engine.Run(10.5f);
        Assert.Equal(Title, SceneManager.CurrentScene);
        Assert.False(Revive().gameObject.activeSelf);
        Assert.Equal(0, GameCtrl.StageNum);
    }
}

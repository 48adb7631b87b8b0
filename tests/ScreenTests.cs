/*
 * Drives the title, shop, explanation and game screens, the audio managers, language handling,
 * rating, promotion panels and asset registries through the Play and Engine helpers, and checks
 * what a player would see. Each test starts from Play.Launch, acts on a screen or manager, and
 * advances simulated time with Engine.Step or Engine.Run so transitions and timers can finish. It
 * then asserts on scene state, component fields or PlayerPrefs. Play.Log collects the log text a
 * call writes, so calls that reach outside the game are checked by their messages.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneManager.SceneName;

public class ScreenTests
{
    /// <summary>
    /// Finds a named child of the title screen and returns its Text; an unknown name makes Find
    /// return null and the call throw.
    /// </summary>
    static Text TitleText(string name)
    {
        return Play.Screen<TitleScene>(Title).transform.Find(name).GetComponent<Text>();
    }

    [Fact]
    public void HowToPlayOpensAndCloses()
    {
        Play.Launch();
        Play.Screen<TitleScene>(Title).OpenExplanation();
        // One frame is enough for the opened screen to become current, with Title kept as the
        // previous scene.
        Engine.Step();
        Assert.Equal(Explanation, SceneManager.CurrentScene);
        Assert.Equal(Title, SceneManager.LastScene);
        Play.Screen<ExplanationScene>(Explanation).Close();
        // 0.3 s covers the close transition; after it the explanation object is expected to be
        // inactive.
        Engine.Run(0.3f);
        Assert.Equal(Title, SceneManager.CurrentScene);
        Assert.False(Play.Screen<ExplanationScene>(Explanation).gameObject.activeSelf);
    }

    [Fact]
    public void ScreenStackOpensClosesAndBlocksClicks()
    {
        Play.Launch();
        var manager = SceneManager.instance;
        // ForbidClick blocks input while a screen animates in: it is active during the open, sits
        // directly above the opening screen in sibling order, and the screen itself is placed at z
        // = -2.
        var blocker = manager.MainCanvas.Find("ForbidClick").gameObject;
        manager.OpenScene(GoldShop);
        Assert.True(blocker.activeSelf);
        Assert.Equal(-2, Play.Screen<GoldShopScene>(GoldShop).transform.position.z);
        Assert.Equal(blocker.transform.GetSiblingIndex() - 1, Play.Screen<GoldShopScene>(GoldShop).transform.GetSiblingIndex());
        // After the 0.25 s open transition the blocker is off again and the screen's CG alpha has
        // reached 1.
        Engine.Run(0.25f);
        Assert.False(blocker.activeSelf);
        Assert.Equal(1, Play.Screen<GoldShopScene>(GoldShop).CG.alpha);

        // Gift was never opened, so closing it leaves the stack as Title then GoldShop.
        manager.CloseScene(Gift);
        Assert.Equal(new[] { Title, GoldShop }, SceneManager.SceneList);
        // ChangeTo replaces the whole stack with the target and records the top screen it replaced
        // as LastChangeScene.
        manager.ChangeTo(Gift);
        Assert.Equal(new[] { Gift }, SceneManager.SceneList);
        Assert.Equal(GoldShop, SceneManager.LastChangeScene);
        Engine.Run(0.3f);
        Assert.False(Play.Screen<TitleScene>(Title).gameObject.activeSelf);
        // CloseAll empties the stack, leaving CurrentScene as none, while the canvas keeps its 7.2
        // by 12.8 size.
        manager.CloseAll();
        Assert.Equal(SceneManager.SceneName.none, SceneManager.CurrentScene);
        Assert.Equal(new Vector2(7.2f, 12.8f), manager.MainCanvas.GetComponent<RectTransform>().sizeDelta);
    }

    [Fact]
    public void MusicButtonSwitchesMusicAndItsSprite()
    {
        Play.Launch();
        var title = Play.Screen<TitleScene>(Title);
        var music = AudioManager.Instance.GetComponent<AudioSource>();
        // Index 1 of BgmSprite is the muted icon and index 0 the playing one; turning music off
        // also sets the music source's volume to 0.
        title.BgmSwitch();
        Assert.False(AudioManager.MusicSwitch);
        Assert.Equal(0, music.volume);
        Assert.Equal(title.BgmSprite[1], title.transform.Find("BgmBtn").GetComponent<Image>().sprite);

        // The game screen picks up the muted state when it opens, so its button shows sprite 1
        // before any press.
        Play.StartRound();
        var game = Play.Screen<GameScene>(Game);
        Assert.Equal(game.BgmSprite[1], game.transform.Find("BgmBtn").GetComponent<Image>().sprite);
        game.BgmSwitch();
        Assert.True(AudioManager.MusicSwitch);
        Assert.Equal(1, music.volume);
        Assert.Equal(game.BgmSprite[0], game.transform.Find("BgmBtn").GetComponent<Image>().sprite);
    }

    [Fact]
    public void SoundPoolsReuseIdleSourcesAndFollowTheSwitches()
    {
        Play.Launch();
        // The manager already has sources before any sound plays, so growth is measured against
        // this count.
        int sources = AudioManager.Instance.GetComponents<AudioSource>().Length;
        AudioManager.PlaySound(1);
        Assert.True(AudioManager.IsPlaying);
        // A second play while the first is still busy adds another source, two new sources in
        // total.
        AudioManager.PlaySound(1);
        Assert.Equal(sources + 2, AudioManager.Instance.GetComponents<AudioSource>().Length);
        AudioManager.Stop(1);
        Assert.False(AudioManager.IsPlaying);
        AudioManager.SoundSwitch = false;
        // With SoundSwitch off a looping sound still plays, at volume 0, and reuses an idle source
        // instead of adding one.
        AudioManager.PlaySound(1, true);
        Assert.Equal(sources + 2, AudioManager.Instance.GetComponents<AudioSource>().Length);
        Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.loop && s.volume == 0);

        // The master Switch mutes AudioListener and writes 0 to the AudioSwitch pref.
        AudioManager.Switch = false;
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("AudioSwitch"));
        AudioManager.Switch = true;

        AudioManager.SoundSwitch = true;
        AudioManager.Stop(1);
        // Playing a clip directly with a volume also reuses a pooled source, and the clip has
        // ended within 0.6 s of simulated time.
        AudioManager.PlaySound(AudioManager.Instance.AudioCp[1], 0.3f);
        Assert.Equal(sources + 2, AudioManager.Instance.GetComponents<AudioSource>().Length);
        Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.volume == 0.3f);
        Engine.Run(0.6f);
        Assert.False(AudioManager.IsPlaying);
    }

    [Fact]
    public void KeyedSoundsFollowVolumeAndState()
    {
        Play.Launch();
        // SoundValue is clamped to 10; a value of 7 then gives effects a volume of 7 / 10 = 0.7.
        SoundManager.SoundValue = 14;
        Assert.Equal(10, SoundManager.SoundValue);
        SoundManager.SoundValue = 7;
        // The second argument becomes the source's pitch, here 1.5.
        SoundManager.Play(string.Empty, 1.5f);
        var hit = SoundManager.Instance.GetComponents<AudioSource>().Single(s => s.clip == SoundManager.Load(string.Empty));
        Assert.True(hit.isPlaying);
        Assert.Equal(0.7f, hit.volume, 4);
        Assert.Equal(1.5f, hit.pitch);
        SoundManager.Play("click");
        Assert.Contains(SoundManager.Instance.GetComponents<AudioSource>(), s => s.clip == null && s.isPlaying && s.volume == 0.7f);

        // Background music loops at 0.56, which is the effect volume 0.7 × 0.8.
        SoundManager.PlayBGM();
        var bgm = SoundManager.Instance.GetComponents<AudioSource>().Last();
        Assert.True(bgm.loop && bgm.isPlaying);
        Assert.Equal(0.56f, bgm.volume, 4);
        // SoundState false silences both the music source and the listener, and a new Play does
        // not restart the stopped source.
        SoundManager.SoundState = false;
        Assert.Equal(0, bgm.volume);
        Assert.Equal(0, AudioListener.volume);
        hit.Stop();
        SoundManager.Play(string.Empty);
        Assert.False(hit.isPlaying);
        SoundManager.SoundState = true;
        // With sound back on, MusicState false alone keeps music at 0; CloseBGM destroys the music
        // source, so Unity's null check on bgm is false.
        SoundManager.MusicState = false;
        Assert.Equal(0, bgm.volume);
        SoundManager.CloseBGM();
        Assert.False(bgm);
    }

    [Fact]
    public void RatingPaysFiveMinutesLaterOrOnTheNextLaunch()
    {
        Play.Launch();
        var commit = Commit.instance;
        // CommitShow opens the rating panel; CanncelCommit and CommitCannel both hide it.
        commit.CommitShow();
        Assert.True(commit.CommitPanel.activeSelf);
        commit.CanncelCommit();
        Assert.False(commit.CommitPanel.activeSelf);
        commit.CommitShow();
        commit.CommitCannel();
        Assert.False(commit.CommitPanel.activeSelf);

        // Rating logs a store request and sets HasCommit; the 100 gold reward waits 300 s, so
        // nothing is paid at 299 s and it is paid by 300.1 s.
        string log = Play.Log(() => commit.CommitGame());
        Assert.Contains("rate game on yyh", log);
        Assert.True(Commit.HasCommit);
        Engine.Run(299);
        Assert.Equal(0, GameManager.Gold);
        Engine.Run(1.1f);
        Assert.Equal(100, GameManager.Gold);
        Assert.True(Commit.HasGetReward);
        // Once rewarded, the panel is not shown again, and a relaunch with false keeps the 100
        // gold without paying twice.
        commit.CommitShow();
        Assert.False(commit.CommitPanel.activeSelf);
        Play.Launch(false);
        Assert.Equal(100, GameManager.Gold);

        // A rating that has not waited 300 s before the game relaunches is paid on that next
        // launch instead, and only once.
        Play.Launch();
        Commit.instance.CommitGame();
        Play.Launch(false);
        Assert.Equal(100, GameManager.Gold);
        Assert.True(Commit.HasGetReward);
    }

    [Fact]
    public void TextsFollowTheLanguage()
    {
        // The UI culture is saved and restored around Launch, so choosing English from en-US does
        // not carry into other tests.
        var culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        try
        {
            Play.Launch();
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        Assert.Equal(LanguageManager.LanguageType.英语, LanguageManager.Type);
        Assert.Equal("Start", TitleText("StartBtn").text);
        // Setting Type updates the live labels at once.
        LanguageManager.Type = LanguageManager.LanguageType.中文;
        Assert.Equal("开始游戏", TitleText("StartBtn").text);

        // Init takes its language from the stored game settings.
        DataManager.mGameSettings.LanguageType = LanguageManager.LanguageType.英语;
        LanguageManager.Init();
        Assert.Equal("Start", TitleText("StartBtn").text);
    }

    [Fact]
    public void LanguageTableMatchesTextsAndTagsThem()
    {
        Play.Launch();
        // GetTextID gives a text's row in the language table, here 1, and -1 for text that is not
        // in it.
        Assert.Equal(1, LanguageManager.GetTextID("皮肤"));
        Assert.Equal(-1, LanguageManager.GetTextID("无此文本"));
        Assert.Equal(-1, LanguageManager.GetTextID(string.Empty));

        var canvas = SceneManager.instance.MainCanvas.GetComponent<LanguageManager>();
        // RemoveLanguageCtrl strips every tag, including those on inactive children;
        // CheckLanguageCtrl re-adds tags to texts found in the table, giving StartBtn ID 0 and
        // skipping ShowGameData labels and Price.
        canvas.RemoveLanguageCtrl();
        Assert.Empty(canvas.GetComponentsInChildren<LanguageCtrl>(true));
        canvas.CheckLanguageCtrl();
        var tagged = canvas.GetComponentsInChildren<LanguageCtrl>(true);
        Assert.Contains(tagged, c => c.name == "StartBtn" && c.ID == 0);
        Assert.DoesNotContain(tagged, c => c.GetComponent<ShowGameData>() != null || c.name == "Price");

        // With localization off the table is never loaded; a tagged text keeps its words.
        DataManager.mGameSettings.Localization = false;
        LanguageManager.Array = null;
        LanguageManager.Init();
        var start = tagged.First(c => c.name == "StartBtn");
        start.enabled = false;
        // Re-enabling the tag runs its refresh, and the log must show no exception while the table
        // is null.
        Assert.DoesNotContain("Exception", Play.Log(() => start.enabled = true));
    }

    [Fact]
    public void LabelsFollowEveryChange()
    {
        Play.Launch();
        var gold = TitleText("Gold");
        // The gold label updates immediately while its screen is active.
        GameManager.Gold = 42;
        Assert.Equal("42", gold.text);
        // While the title is inactive the label keeps its old text; it catches up to 7 when the
        // screen is enabled again.
        Play.Screen<TitleScene>(Title).gameObject.SetActive(false);
        GameManager.Gold = 7;
        Assert.Equal("42", gold.text);
        Play.Screen<TitleScene>(Title).gameObject.SetActive(true);
        Assert.Equal("7", gold.text);
        Play.StartRound();
        // After one second of play the score label matches GameManager.Score.
        Engine.Run(1);
        Assert.Equal(GameManager.Score.ToString(), Play.Screen<GameScene>(Game).ScoreObj.GetComponent<Text>().text);
    }

    [Fact]
    public void FpsCounterCountsTheLastSecond()
    {
        Play.Launch();
        // Two simulated seconds fill a complete last second for the counter, whose reading must be
        // 59 or 60.
        Engine.Run(2);
        Assert.InRange(int.Parse(GameManager.instance.GUI_FPS.GetComponent<GUIText>().text.Replace(" fps", string.Empty)), 59, 60);
    }

    [Fact]
    public void ScreenFitStretchesTheBackgroundAndStagesWiden()
    {
        try
        {
            // Screen size is set inside try and reset to 720 by 1280 in finally, so later tests
            // launch at that size.
            UnityEngine.Screen.width = 1440;
            UnityEngine.Screen.height = 1920;
            Play.Launch();
            // 1.3333 is (1440 / 1920) / (720 / 1280); the taller 720 by 1560 screen gives (1560 /
            // 720) / (1280 / 720) = 1.21875 on y.
            Assert.Equal(1.3333f, Play.Find<FitScreen>("Background").transform.localScale.x, 3);
            UnityEngine.Screen.width = 720;
            UnityEngine.Screen.height = 1560;
            Play.Launch();
            Assert.Equal(1.21875f, Play.Find<FitScreen>("Background").transform.localScale.y, 4);
        }
        finally
        {
            UnityEngine.Screen.width = 720;
            UnityEngine.Screen.height = 1280;
        }

        // Moving URAnchor to x 4.5 widens the stage background; the expected 1.25 equals 4.5 /
        // 3.6, half of the 7.2-wide canvas.
        SceneManager.instance.URAnchor.position = new Vector3(4.5f, 7, 0);
        GameCtrl.instance.CreatStage(0);
        // One frame lets the new stage lay itself out before its background is read.
        Engine.Step();
        Assert.Equal(1.25f, GameCtrl.CurrentStage.BG.transform.localScale.x, 4);
        Assert.Equal(-10.6f, GameCtrl.CurrentStage.BG.transform.localPosition.y, 4);
    }

    [Fact]
    public void CrossPromotionShowsAndClosesItsPanels()
    {
        Play.Launch();
        var icon = PushIconPanel.Instance;
        // The icon panel appears after about a second with its sprite loaded; a click logs its
        // link, and closing hides it within 0.2 s.
        Engine.Run(1.1f);
        Assert.True(icon.icon_image.enabled && icon.icon_close.enabled);
        Assert.NotNull(icon.icon_image.sprite);
        Assert.Contains("open promotion icon link", Play.Log(() => icon.PushIconClickUrl()));
        icon.PushIconClose();
        Engine.Run(0.2f);
        Assert.False(icon.icon_image.enabled);

        var insert = PushPannel.Instance;
        // The insert panel opens about a second after the click, and closing hides both its image
        // and its close button.
        insert.PushInertClick();
        Engine.Run(1.1f);
        Assert.True(insert.Insert_image.enabled);
        Assert.Contains("open promotion insert link", Play.Log(() => insert.PushInertClickUrl()));
        insert.PushInertClose();
        Engine.Run(0.2f);
        Assert.False(insert.Insert_image.enabled || insert.Insert_close.enabled);

        // PushH5Show logs its floating message after a second, and starting a round logs a banner.
        PushH5.Instance.PushH5Show();
        Assert.Contains("wawaji floating", Play.Log(() => Engine.Run(1.1f)));
        Assert.Contains("show banner", Play.Log(() => Play.StartRound()));
    }

    [Fact]
    public void BackKeyQuitsThroughTheSdk()
    {
        Play.Launch();
        // Escape is read on the next frame and results in a quit request.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void RegistriesFindAssetsByKey()
    {
        Play.Launch();
        // SpriteManager keys are asset paths, and the loaded sprite keeps its own name; the
        // registries hold 16 sprites, 2 clips and 1 prefab.
        Assert.Equal("Balloon3", SpriteManager.Load("Balloon/3.png").name);
        Assert.Equal(16, SpriteManager.GetAll().Length);
        Assert.Equal("click", SoundManager.Load("click").name);
        Assert.Equal(2, SoundManager.GetAll().Length);
        Assert.Single(PrefabManager.GetAll());
        // New instantiates a clone that is a different object from the stored prefab returned by
        // Load.
        var bullet = PrefabManager.New("Bullet");
        Assert.Equal("Bullet(Clone)", bullet.name);
        Assert.NotEqual(PrefabManager.Load("Bullet.prefab"), bullet);
        Assert.NotNull(bullet.GetComponent<Enemy>());
    }
}

/*
 * Checks one launch that keeps saved prefs: it seeds a prefs key, launches through Play.Launch
 * with the console captured, then asserts the settings, the language table, the first-run prefs,
 * the title scene with its looping music, and a log with no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchSetsUpAndOpensTheTitle()
    {
        PlayerPrefs.DeleteAll();
        // With clearPrefs false this key survives the reset, so its absence afterwards shows that
        // the launch itself deletes it.
        PlayerPrefs.SetInt("GoldShopBuy1", 0);
        string log = Play.Log(() => Play.Launch(false));

        Assert.True(DataManager.mGameSettings.ShowFPS);
        Assert.Equal("开始游戏", LanguageManager.Array[0][0]);
        Assert.True(PlayerPrefs.HasKey("FirstGame") && PlayerPrefs.HasKey("BalloonSkin0"));
        Assert.False(PlayerPrefs.HasKey("GoldShopBuy1"));
        Assert.True(GameManager.instance.GUI_FPS.activeSelf);
        Assert.True(GameManager.instance.GameObj.activeSelf);
        Assert.Equal(SceneManager.SceneName.Title, SceneManager.CurrentScene);
        var music = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop && music.clip == AudioManager.Instance.AudioCp[0]);
        Assert.Contains("Build = 1", log);
        Assert.Empty(Object.FindObjectsOfType<VELMENEX.DevKit.BuildVersion.Info>());
        Assert.DoesNotContain("Exception", log);
    }
}

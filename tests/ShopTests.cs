/*
 * Exercises the skin shop, gold shop and gift-code screens: buying and selecting balloon skins,
 * the paged scroll snap, paid gold packs with a daily limit, and code redemption. Tests press
 * buttons by calling the screens' methods, advance simulated time with Engine so tweens and
 * transitions finish, and read results from GameManager, PlayerPrefs and the shop's UIBalloonSkin
 * items. Payments succeed only after TJSDKBase.Instance.paid is set, and some outcomes are checked
 * through Play.Log messages.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneManager.SceneName;

public class ShopTests
{
    /// <summary>
    /// Launches the game and opens the skin shop through the title button, running 0.2 s so the
    /// shop is current before the test uses it.
    /// </summary>
    static SkinShopScene OpenSkinShop()
    {
        Play.Launch();
        Play.Screen<TitleScene>(Title).OpenSkinShop();
        Engine.Run(0.2f);
        return SkinShopScene.instance;
    }

    /// <summary>
    /// Types a code into the gift screen's input and submits it, returning the screen so callers
    /// can read Tip; the screen is used without being opened.
    /// </summary>
    static GiftScene Redeem(string code)
    {
        var gift = Play.Screen<GiftScene>(SceneManager.SceneName.Gift);
        gift.inputText.text = code;
        gift.Sure();
        return gift;
    }

    [Fact]
    public void SkinShopSelectsBuysAndSnapsPages()
    {
        var shop = OpenSkinShop();
        Assert.Equal(SkinShop, SceneManager.CurrentScene);
        Assert.False(shop.BtnObj.activeSelf);

        var scroll = shop.GetComponentsInChildren<ScrollRect>(true)[0];
        // The scroll spans 15 page steps, so 0.31 × 15 = 4.65 snaps on release to page 5, at 5 /
        // 15, within 0.4 s.
        scroll.horizontalNormalizedPosition = 0.31f;
        scroll.GetComponent<mScrollRect>().PointUp();
        Engine.Run(0.4f);
        Assert.Equal(5 / 15f, scroll.horizontalNormalizedPosition, 4);
        // An unowned skin shows the buy text and its price.
        Assert.Equal("购买", shop.BtnText.text);
        Assert.True(shop.PriceObj.activeSelf);

        // Skin 5 costs 60, so 100 gold leaves 40; buying also equips the skin, sets the balloon's
        // animator state and turns its shop image white.
        GameManager.Gold = 100;
        shop.Select();
        Assert.Equal(40, GameManager.Gold);
        Assert.Equal(5, GameManager.BalloonSkinID);
        Assert.Equal("Balloon5", Balloon.instance.GetComponent<Animator>().state);
        Assert.Equal(Color.white, shop.GetComponentsInChildren<UIBalloonSkin>(true)[5].SkinImg.color);
        Assert.False(shop.BtnObj.activeSelf);

        // Choosing skin 0 switches the button to the select text, hides the price and costs no
        // gold.
        shop.CheckBtn(0);
        Assert.Equal("选择", shop.BtnText.text);
        Assert.False(shop.PriceObj.activeSelf);
        shop.Select();
        Assert.Equal(0, GameManager.BalloonSkinID);
        Assert.Equal(40, GameManager.Gold);

        shop.Close();
        Engine.Run(0.3f);
        Assert.Equal(Title, SceneManager.CurrentScene);
        Assert.False(shop.gameObject.activeSelf);

        var item = shop.GetComponentsInChildren<UIBalloonSkin>(true)[3];
        // Destroy takes effect at the end of the frame, so Engine.Step is needed before checking
        // that the item has left UIBalloonSkin.Check.
        Object.Destroy(item.gameObject);
        Engine.Step();
        Assert.DoesNotContain(UIBalloonSkin.Check.GetInvocationList(), d => ReferenceEquals(d.Target, item));
    }

    [Fact]
    public void TooLittleGoldBuysNothingAndPulsesThePrice()
    {
        var shop = OpenSkinShop();
        // 59 gold is not enough for skin 3, so nothing is bought or saved; the price pulses and
        // returns to scale 1 within 0.6 s, and the skin stays at half alpha.
        GameManager.Gold = 59;
        shop.CheckBtn(3);
        shop.Select();
        Assert.Equal(59, GameManager.Gold);
        Assert.False(PlayerPrefs.HasKey("BalloonSkin3"));
        Assert.True(DOTween.IsTweening(shop.PriceObj.transform));
        Engine.Run(0.6f);
        Assert.Equal(1, shop.PriceObj.transform.localScale.x, 3);
        Assert.Equal(0.5f, shop.GetComponentsInChildren<UIBalloonSkin>(true)[3].SkinImg.color.a);
    }

    [Theory]
    [InlineData(0.34f, -6, 6)]
    [InlineData(0.33f, 6, 4)]
    [InlineData(0.34f, -1, 5)]
    public void FastSwipeTurnsOnePageWithoutCrossingHalfway(float offset, float velocity, int page)
    {
        var shop = OpenSkinShop();
        var scroll = shop.GetComponentsInChildren<ScrollRect>(true)[0];
        var snap = scroll.GetComponent<mScrollRect>();
        // Each case starts settled on page 5, so every swipe begins from a known page.
        scroll.horizontalNormalizedPosition = 5 / 15f;
        snap.CheckPage();
        Engine.Run(0.4f);

        // 0.34 × 15 = 5.1 with velocity -6 turns to page 6, and 0.33 × 15 = 4.95 with velocity 6
        // turns to page 4, so a fast swipe moves one page by the sign of its velocity; the slow -1
        // case snaps to the nearest page, 5.
        scroll.horizontalNormalizedPosition = offset;
        scroll.velocity = new Vector2(velocity, 0);
        snap.CheckPage();
        Engine.Run(0.4f);
        Assert.Equal(page / 15f, scroll.horizontalNormalizedPosition, 4);
    }

    [Fact]
    public void SwipePastTheFirstPageStaysOnIt()
    {
        var shop = OpenSkinShop();
        var scroll = shop.GetComponentsInChildren<ScrollRect>(true)[0];
        // A swipe from position 0 toward earlier pages stays on page 0, and the button stays
        // hidden.
        scroll.horizontalNormalizedPosition = 0;
        scroll.velocity = new Vector2(8, 0);
        scroll.GetComponent<mScrollRect>().CheckPage();
        Engine.Run(0.4f);
        Assert.Equal(0, scroll.horizontalNormalizedPosition, 4);
        Assert.False(shop.BtnObj.activeSelf);
    }

    [Fact]
    public void GoldShopPaysOnlyWhenPaidAndSellsThe60PackOnceADay()
    {
        Play.Launch();
        Play.Screen<TitleScene>(Title).OpenGoldShop();
        Engine.Step();
        var shop = Play.Screen<GoldShopScene>(GoldShop);
        Assert.Equal("每日限购0/1", shop.LimitText.text);

        // Without payment Buy1 logs a failure, adds no gold and saves no purchase key.
        string log = Play.Log(() => shop.Buy1());
        Assert.Equal(0, GameManager.Gold);
        Assert.Contains("60金币购买失败", log);
        Assert.False(PlayerPrefs.HasKey("GoldShopBuy1"));

        // Once paid, the 60 pack adds 60 and fills the one-per-day limit; a further Buy1 no longer
        // logs a payment request.
        TJSDKBase.Instance.paid = true;
        log = Play.Log(() => shop.Buy1());
        Assert.Equal(60, GameManager.Gold);
        Assert.Contains("60金币购买成功", log);
        Assert.Equal("每日限购1/1", shop.LimitText.text);
        log = Play.Log(() => shop.Buy1());
        Assert.Equal(60, GameManager.Gold);
        Assert.DoesNotContain("pay", log);

        shop.Close();
        Engine.Run(0.3f);
        Assert.Equal(Title, SceneManager.CurrentScene);
    }

    [Theory]
    [InlineData("Buy6", 90)]
    [InlineData("Buy12", 210)]
    [InlineData("Buy18", 360)]
    public void EachPackAddsItsGoldWhenPaid(string buy, int gold)
    {
        Play.Launch();
        var shop = Play.Screen<GoldShopScene>(GoldShop);
        // Each pack method is invoked by name; the unpaid call adds nothing and the paid call adds
        // the pack's gold.
        typeof(GoldShopScene).GetMethod(buy).Invoke(shop, null);
        Assert.Equal(0, GameManager.Gold);
        TJSDKBase.Instance.paid = true;
        typeof(GoldShopScene).GetMethod(buy).Invoke(shop, null);
        Assert.Equal(gold, GameManager.Gold);
    }

    [Fact]
    public void TheDailyLimitLastsUntilTheNextDay()
    {
        Play.Launch();
        // A purchase key survives a relaunch on the same day; moving DailyInit back by 86400 s,
        // one day, makes the next launch clear it.
        PlayerPrefs.SetInt("GoldShopBuy1", 0);
        Play.Launch(false);
        Assert.True(PlayerPrefs.HasKey("GoldShopBuy1"));

        PlayerPrefs.SetInt("DailyInit", PlayerPrefs.GetInt("DailyInit") - 86400);
        Play.Launch(false);
        Assert.False(PlayerPrefs.HasKey("GoldShopBuy1"));
    }

    [Fact]
    public void GiftCodeGrantsItsSkinAndGoldOnce()
    {
        Play.Launch();
        Play.Screen<TitleScene>(Title).OpenGift();
        Engine.Step();
        // Code A0001 grants skin 9, equips it and adds 10 gold; another code of the same family is
        // then refused and pays nothing.
        var gift = Redeem("BBLLA0001");
        Assert.Equal("恭喜", gift.Tip.text);
        Assert.Equal(9, GameManager.BalloonSkinID);
        Assert.True(PlayerPrefs.HasKey("BalloonSkin9"));
        Assert.Equal(10, GameManager.Gold);

        Redeem("BBLLA0002");
        Assert.Equal("请输入正确的兑换码", gift.Tip.text);
        Assert.Equal(10, GameManager.Gold);

        gift.Close();
        Engine.Run(0.3f);
        Assert.Equal(Title, SceneManager.CurrentScene);
    }

    [Theory]
    [InlineData("BBLLB0001", 7)]
    [InlineData("BBLLC5000", 2)]
    [InlineData("BBZLA0001", 12)]
    [InlineData("BBZLB0001", 11)]
    [InlineData("BHQQF0001", 15)]
    [InlineData("BBFTN50000", 13)]
    [InlineData("BBFTH00001", 14)]
    public void EachCodeFamilyGrantsItsOwnSkin(string code, int skin)
    {
        // Opening the skin shop first lets the test see the redeemed skin's item turn white.
        Play.Launch();
        Play.Screen<TitleScene>(Title).OpenSkinShop();
        Engine.Step();
        Redeem(code);
        Assert.Equal(skin, GameManager.BalloonSkinID);
        Assert.Equal(10, GameManager.Gold);
        Assert.Equal(Color.white, SkinShopScene.instance.GetComponentsInChildren<UIBalloonSkin>(true)[skin].SkinImg.color);
    }

    [Theory]
    [InlineData("BBLLA0000")]
    [InlineData("BBLLB5001")]
    [InlineData("BBFTN50001")]
    [InlineData("BBLLAabcd")]
    [InlineData("BBLLA001")]
    [InlineData("BBFTH0001")]
    [InlineData("XXXXX0001")]
    public void BadCodesGetTheErrorText(string code)
    {
        // Each case sits just outside an accepted form: an out-of-range number, letters, a missing
        // digit, or an unknown prefix; none pays gold or saves any skin key.
        Play.Launch();
        var gift = Redeem(code);
        Assert.StartsWith("请输入正确的兑换码", gift.Tip.text);
        Assert.Equal(0, GameManager.Gold);
        Assert.False(Enumerable.Range(1, 15).Any(i => PlayerPrefs.HasKey("BalloonSkin" + i)));
    }
}

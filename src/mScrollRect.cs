/*
 * Turns a horizontal ScrollRect into page-snapping pages for the skin shop. The page count is the
 * number of children of content, and page k sits at normalized position k/(Page-1). On enable it
 * jumps to the saved skin's page. After PointUp, Update waits until the scroll slows, then
 * CheckPage tweens to the nearest page, or to the next page on a fast flick. Assigning CurrentPage
 * tells SkinShopScene which page's buttons to show.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class mScrollRect : MonoBehaviour
{
    /// <summary>
    /// 左右滑动的ScrollView
    /// </summary>
    private ScrollRect mSR;
    /// <summary>
    /// 页数
    /// </summary>
    private int Page;
    /// <summary>
    /// 当前位置所在页面
    /// </summary>
    private int _currentpage;
    private int CurrentPage
    {
        get { return _currentpage; }
        set {
            _currentpage = value;
            // 皮肤商店检查按钮
            if (SkinShopScene.instance != null)
                SkinShopScene.instance.CheckBtn(value);
        }
    }
    /// <summary>
    /// 进度条偏移值
    /// </summary>
    private float Offset
    {
        // Half a page in normalized units: with 5 pages, PageOffset is 0.25 and this is 0.125.
        get { return 1f / (2 * (Page - 1)); }
    }
    /// <summary>
    /// 页面偏移值
    /// </summary>
    private float PageOffset
    {
        get { return 1f / (Page - 1); }
    }

    private void Awake()
    {
        mSR = GetComponent<ScrollRect>();
        Page = mSR.content.childCount;
    }
    private void OnEnable()
    {
        // Goes to the saved skin's page 0.1 s after enabling, using MyFunction.DelayDo.
        StartCoroutine(MyFunction.DelayDo(() =>
        {
            // 定位页面
            CurrentPage = GameManager.BalloonSkinID;
            mSR.enabled = false;
            mSR.horizontalNormalizedPosition = CurrentPage * PageOffset;
            mSR.enabled = true;
        }, 0.1f));
    }
    private void Update()
    {
        if (bo_checkSR)
        {
            // 停止滑动
            if (Mathf.Abs(mSR.velocity.x) < 1.5f)
            {
                mSR.velocity = Vector2.zero;
                bo_checkSR = false;
                CheckPage();
            }
        }
    }

    #region 检查当前页面
    /// <summary>
    /// 滑动完毕监测当前页面
    /// </summary>
    private bool bo_checkSR;
    /// <summary>
    /// 点击屏幕
    /// </summary>
    public void PointDown()
    {
        // Kill(false) stops a running snap where it is instead of jumping to its end, and the
        // page's button stays hidden while the finger is down.
        mTweener.Kill(false);
        SkinShopScene.instance.BtnObj.SetActive(false);
        bo_checkSR = false;
    }
    /// <summary>
    /// 松开屏幕
    /// </summary>
    public void PointUp()
    {
        bo_checkSR = true;
    }
    private DG.Tweening.Tweener mTweener;
    /// <summary>
    /// 检查当前页面
    /// </summary>
    public void CheckPage()
    {
        float _offset = mSR.horizontalNormalizedPosition;
        float _targetVelocity = mSR.velocity.x;
        mSR.velocity = Vector2.zero;
        // Counts half-pages and rounds odd counts up, which picks the nearest page. With 5 pages,
        // 0.3 gives 2.4 half-pages, so 2 and page 1; 0.4 gives 3.2, so 3, then 4 and page 2.
        int _page = (int)(_offset / Offset);
        _page = _page % 2 != 0 ? _page + 1 : _page;
        int _targetPage = _page / 2;
        if (_targetPage == CurrentPage)
        {
            // On a fast flick that still rounds to the same page, a speed beyond 5 moves one page
            // in the direction of the flick, but only when the position has already passed that
            // page's own point on that side.
            if (_targetVelocity < -5 && _offset > CurrentPage * PageOffset)
            {
                _targetPage = CurrentPage + 1;
            }
            else if (_targetVelocity > 5 && _offset < CurrentPage * PageOffset)
            {
                _targetPage = CurrentPage - 1;
            }
        }
        // Keeps the target inside 0 to Page-1, so a flick on the first or last page stays where it
        // is.
        _targetPage = Mathf.Clamp(_targetPage, 0, Page - 1);
        // The tween runs for 0.3 s; CurrentPage, and with it SkinShopScene's buttons, changes when
        // the tween starts, not when it ends.
        mTweener = DOTween.To(() => { return _offset; }, x => _offset = x, _targetPage * PageOffset, 0.3f).OnStart(() => CurrentPage = _targetPage).OnUpdate(() => mSR.horizontalNormalizedPosition = _offset);
    }
    #endregion
}

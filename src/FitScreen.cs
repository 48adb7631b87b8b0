/*
 * Stretches this object's local scale once at start so a layout designed at Width by Height fills
 * the screen, growing only the axis the screen has in excess.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 以长适配短 的方式完美适配屏幕
/// </summary>
public class FitScreen : MonoBehaviour
{
    public static int Width = 720;
    public static int Height = 1280;

    // Use this for initialization
    void Start()
    {
        float _wh = (float)Width / Height;
        Vector3 _scale = transform.localScale;
        if ((float)Screen.width / Screen.height > _wh)
        {
            _scale.x *= (float)Height / Screen.height * Screen.width / Width;
        }
        else
        {
            // Example: a 1080x2400 screen is narrower than 720/1280, so y grows by 720/1080 *
            // 2400/1280 = 1.25.
            _scale.y *= (float)Width / Screen.width * Screen.height / Height;
        }
        transform.localScale = _scale;
    }
}

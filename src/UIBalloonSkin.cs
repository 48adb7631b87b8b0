/*
 * One skin tile in the shop list. Its id is its sibling index, it loads sprite Balloon/{id}.png,
 * greys out unowned skins, and recolours whenever the static Check action is invoked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBalloonSkin : MonoBehaviour
{
    public static Action Check;
    public Image SkinImg;
    int ID;

    void Awake()
    {
        Debug.Log("UIBalloonSkin--Awake");
        Check += CheckSkin;
        ID = transform.GetSiblingIndex();
        Debug.Log("ID:" + ID);
        SkinImg.sprite = SpriteManager.Load(string.Format("Balloon/{0}.png", ID));
        CheckSkin();
    }

    void OnDestroy()
    {
        Check -= CheckSkin;
    }

    void Update()
    {
        // Scale is 1.3 to the power of minus the absolute x position: 1 at x 0 and about 0.77 at x
        // ±1, so tiles shrink away from the centre.
        float mag = Mathf.Pow(1.3f, transform.position.x * (transform.position.x < 0 ? 1 : -1));
        SkinImg.transform.localScale = Vector3.one * mag;
    }

    void CheckSkin()
    {
        SkinImg.color = PlayerPrefs.HasKey("BalloonSkin" + ID) ? Color.white : new Color(0, 0, 0, 0.5f);
    }
}

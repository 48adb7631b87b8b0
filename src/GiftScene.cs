/*
 * Redeems gift codes for balloon skins. Sure reads the input field and matches the code's length
 * and five-character prefix against a chain of reward branches, then parses the remaining digits.
 * A number in range unlocks and equips one skin, adds 10 gold and sets a PlayerPrefs flag, so each
 * reward can be claimed only once. Each flag is a static property over an integer key, and
 * OnEnable clears the stored code and the tip each time the panel opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftScene : SceneCtrl {
    public Text Tip;
    /// <summary>
    /// Holds the text passed to EndEdit; Sure overwrites it from the input field before checking.
    /// </summary>
    private string code;
    public InputField inputText;

    /// <summary>
    /// 已经拿到蓝色气球了？
    /// </summary>
    public static bool HasGetBlueReward
    {
        get
        {
            // Stored as 1 or 0, so a missing key or any value other than 1 reads as false. Every
            // reward flag below follows this pattern with its own key.
            return PlayerPrefs.GetInt("HasGetBlueReward", 0) == 1;
        }
        set
        {
            // Writing false stores 0 rather than deleting the key.
            if (value)
                PlayerPrefs.SetInt("HasGetBlueReward", 1);
            else
                PlayerPrefs.SetInt("HasGetBlueReward", 0);
        }
    }

    /// <summary>
    /// 已经拿到红色气球了？
    /// </summary>
    public static bool HasGetRedReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetRedReward", 0) == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGetRedReward", 1);
            else
                PlayerPrefs.SetInt("HasGetRedReward", 0);
        }
    }

    /// <summary>
    /// 已经拿到黄色气球了？
    /// </summary>
    public static bool HasGetYellowReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetYellowReward", 0) == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGetYellowReward", 1);
            else
                PlayerPrefs.SetInt("HasGetYellowReward", 0);
        }
    }

    /// <summary>
    /// 已经拿到龙气球了？
    /// </summary>
    public static bool HasGetDragonReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetDragonReward", 0) == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGetDragonReward", 1);
            else
                PlayerPrefs.SetInt("HasGetDragonReward", 0);
        }
    }

    /// <summary>
    /// 已经拿到足球气球了？
    /// </summary>
    public static bool HasGetFootBallReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetFootBallReward", 0) == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGetFootBallReward", 1);
            else
                PlayerPrefs.SetInt("HasGetFootBallReward", 0);
        }
    }

    /// <summary>
    /// 已经拿到情人节气球了？
    /// </summary>
    public static bool HasGetValentineReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetValentineReward", 0) == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGetValentineReward", 1);
            else
                PlayerPrefs.SetInt("HasGetValentineReward", 0);
        }
    }

    /// <summary>
    /// 已经拿到4399气球了？
    /// </summary>
    public static bool HasGet_4399Reward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGet_4399Reward", 0) == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGet_4399Reward", 1);
            else
                PlayerPrefs.SetInt("HasGet_4399Reward", 0);
        }
    }

    /// <summary>
    /// 已经拿到好游气球了？
    /// </summary>
    public static bool HasGetHaoYouReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetHaoYouReward", 0) == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("HasGetHaoYouReward", 1);
            else
                PlayerPrefs.SetInt("HasGetHaoYouReward", 0);
        }
    }

    void OnEnable()
    {
        // Clears the result of a previous opening so an old message is not shown.
        code = string.Empty;
        Tip.text = string.Empty;
    }

    /// <summary>
    /// 输入兑换码
    /// </summary>
    public void EndEdit(string _s)
    {
        code = _s;
    }

    /// <summary>
    /// 兑换
    /// </summary>
    public void Sure()
    {
        // The field is read directly, so the check does not depend on EndEdit having fired.
        code = inputText.text;
        Debug.Log("inputText.text" + inputText.text);
        // A nine-character code is a five-character prefix plus four digits. The branches form an
        // else-if chain. When a prefix matches but its reward is already claimed, or the length is
        // wrong, no later branch matches, and the final else shows the error tip.
        if (code.Length == 9 && code.StartsWith("BBLLA") && !HasGetBlueReward)
        {
            try
            {
                // Drops the prefix and parses the rest. A suffix of 0042 gives 42, which passes
                // the 1 to 5000 check, while 0000 gives 0 and is rejected. Letters throw
                // FormatException.
                int i = int.Parse(code.Remove(0, 5));
                Debug.Log("_i" + i);
                if (i > 0 && i <= 5000)
                {
                    Tip.text = "恭喜";
                    // Writes 0 under the key BalloonSkin9, which is built by string concatenation,
                    // then equips skin 9.
                    PlayerPrefs.SetInt("BalloonSkin" + 9, 0);
                    GameManager.BalloonSkinID = 9;
                    GameManager.Gold += 10;
                    // Setting the flag blocks this branch for any later code with the same prefix,
                    // even one with a different number.
                    HasGetBlueReward = true;
                    // Runs after the skin key, the equipped ID and the flag have all been written.
                    UIBalloonSkin.Check();
                }
                else
                {
                    // Reached for numbers out of range, including negatives such as -123, which
                    // int.Parse accepts.
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                // Only a FormatException sets the tip; any other exception is only logged. A
                // four-digit suffix cannot overflow int.
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBLLB") && !HasGetRedReward)
        {
            // Same checks as the first branch for another prefix; success unlocks and equips skin
            // 7 and sets the red flag.
            try
            {
                int i = int.Parse(code.Remove(0, 5));
                if (i > 0 && i <= 5000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 7, 0);
                    GameManager.BalloonSkinID = 7;
                    GameManager.Gold += 10;
                    HasGetRedReward = true;
                    UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBLLC") && !HasGetYellowReward)
        {
            // Same checks again; success unlocks and equips skin 2.
            try
            {
                int i = int.Parse(code.Remove(0, 5));
                if (i > 0 && i <= 5000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 2, 0);
                    GameManager.BalloonSkinID = 2;
                    GameManager.Gold += 10;
                    HasGetYellowReward = true;
                    UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBZLA") && !HasGetDragonReward)
        {
            // Same checks; success here unlocks and equips skin 12.
            try
            {
                int i = int.Parse(code.Remove(0, 5));
                if (i > 0 && i <= 5000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 12, 0);
                    GameManager.BalloonSkinID = 12;
                    GameManager.Gold += 10;
                    HasGetDragonReward = true;
                    UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBZLB") && !HasGetFootBallReward)
        {
            // Same checks; success here unlocks and equips skin 11.
            try
            {
                int i = int.Parse(code.Remove(0, 5));
                if (i > 0 && i <= 5000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 11, 0);
                    GameManager.BalloonSkinID = 11;
                    GameManager.Gold += 10;
                    HasGetFootBallReward = true;
                    UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BHQQF") && !HasGetValentineReward)
        {
            // Same checks; success here unlocks and equips skin 15.
            try
            {
                int i = int.Parse(code.Remove(0, 5));
                if (i > 0 && i <= 5000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 15, 0);
                    GameManager.BalloonSkinID = 15;
                    GameManager.Gold += 10;
                    HasGetValentineReward = true;
                    UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 10 && code.StartsWith("BBFTN") && !HasGet_4399Reward)
        {
            // A ten-character code carries five digits, so this branch and the next accept 1 to
            // 50000; a suffix of 50001 is rejected. Success equips skin 13.
            try
            {
                int i = int.Parse(code.Remove(0, 5));
                if (i > 0 && i <= 50000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 13, 0);
                    GameManager.BalloonSkinID = 13;
                    GameManager.Gold += 10;
                    HasGet_4399Reward = true;
                    UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 10 && code.StartsWith("BBFTH") && !HasGetHaoYouReward)
        {
            // Same five-digit rule as the previous branch; success equips skin 14.
            try
            {
                int i = int.Parse(code.Remove(0, 5));
                if (i > 0 && i <= 50000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 14, 0);
                    GameManager.BalloonSkinID = 14;
                    GameManager.Gold += 10;
                    HasGetHaoYouReward = true;
                    UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else Tip.text = "请输入正确的兑换码";
    }

    public void Close()
    {
        // The claimed flags stay in PlayerPrefs, so they persist after the panel closes and
        // reopens.
        SceneManager.instance.CloseScene(SceneManager.SceneName.Gift);
    }

}

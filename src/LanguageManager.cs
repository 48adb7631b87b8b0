/*
 * Loads the tab-separated text table Resources/Language into Array, with one row per line and one
 * column per language. The column index equals the LanguageType value, so Array[row][LanguageID]
 * is the text to show. Init does nothing when localization is off, and Array then stays null.
 * Setting Type raises ChangeLanguage so LanguageCtrl components refresh. CheckLanguageCtrl and
 * RemoveLanguageCtrl add or remove LanguageCtrl on child Texts, and CheckLanguageCtrl sets each ID
 * by matching the current text against column 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    public enum LanguageType
    {
        中文,
        英语,
        /// <summary>
        /// 自适配 is only a setting value: CheckLanguage maps it to 中文 or 英语 before assigning Type.
        /// </summary>
        自适配
    }
    public static LanguageType type;
    public static LanguageType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
            if (ChangeLanguage != null)
                ChangeLanguage();
        }
    }
    public static int LanguageID
    {
        // Used as the column index into Array rows: 中文 is 0 and 英语 is 1.
        get { return (int)Type; }
    }
    public static string[][] Array;

    public static Action ChangeLanguage;

    public static void Init()
    {
        // When localization is off, Array stays null, and LanguageCtrl checks for that before
        // indexing.
        if (!DataManager.mGameSettings.Localization)
            return;
        LoadTextAsset();
        CheckLanguage();
    }
    private static void LoadTextAsset()
    {
        var _TextAsset = Resources.Load("Language") as TextAsset;
        // A file that ends with a newline produces a final row holding a single empty cell.
        var _rows = _TextAsset.text.Split("\n"[0]);
        Array = new string[_rows.Length][];
        for (int i = 0; i < _rows.Length; i++)
        {
            // A literal backslash followed by n inside a cell becomes a real line break.
            Array[i] = _rows[i].Replace("\\n", "\n").Split('\t');
        }
    }

    /// <summary>
    /// 检查当前语言
    /// </summary>
    private static void CheckLanguage()
    {
        // A fixed language in the settings takes priority; only 自适配 looks at the system language.
        if (DataManager.mGameSettings.LanguageType != LanguageType.自适配)
        {
            Type = DataManager.mGameSettings.LanguageType;
            return;
        }
        // 自适配
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                Type = LanguageType.中文;
                break;
            case SystemLanguage.English:
                Type = LanguageType.英语;
                break;
            // Any system language other than Chinese or English falls back to 中文.
            default:
                Type = LanguageType.中文;
                break;
        }
    }

    /// <summary>
    /// 根据本地化文件，通过输入文本判断本地化ID
    /// </summary>
    public static int GetTextID(string _str)
    {
        // Linear search of column 0, the 中文 column, returning the first matching row; the loop
        // bound stops before the last row.
        for (int i = 0; i < Array.GetLength(0) - 1; i++)
        {
            if (_str == Array[i][0])
            {
                return i;
            }
        }
        Debug.Log("本地化索引匹配错误：" + _str);
        // -1 means no match, and LanguageCtrl treats an ID of -1 as "leave the text as it is".
        return -1;
    }



    /// <summary>
    /// FREE-检查并配置本地化设置
    /// </summary>
    public void CheckLanguageCtrl()
    {
        Debug.Log("----------初始化本地化设置----------");
        LoadTextAsset();
        // Passing true includes inactive children, so hidden panels are set up as well.
        Text[] _TextList = this.GetComponentsInChildren<Text>(true);
        foreach (Text _text in _TextList)
        {
            // ShowGameData 设置数字
            if (_text.gameObject.GetComponent<ShowGameData>() != null)
                continue;

            // Text 设置数字
            int _i;
            if (int.TryParse(_text.text, out _i))
                continue;

            // 添加本地化组件
            if (_text.gameObject.GetComponent<LanguageCtrl>() == null)
                _text.gameObject.AddComponent<LanguageCtrl>();
            // 设置ID
            LanguageCtrl _LC = _text.gameObject.GetComponent<LanguageCtrl>();
            // IDs are row indexes fixed at the moment this runs, so if rows in the table are
            // reordered this must be run again.
            _LC.ID = GetTextID(_LC.gameObject.GetComponent<Text>().text);
        }

        Debug.Log("----------本地化设置结束----------");
    }


    /// <summary>
    /// FREE-移除本地化设置
    /// </summary>
    public void RemoveLanguageCtrl()
    {
        Text[] _Texts = this.GetComponentsInChildren<Text>(true);
        foreach (Text _text in _Texts)
        {
            LanguageCtrl _LC = _text.gameObject.GetComponent<LanguageCtrl>();
            if (_LC != null)
            {
                // DestroyImmediate removes the component at once instead of at the end of the
                // frame.
                DestroyImmediate(_LC);
            }
        }
        Debug.Log("移除本地化");
    }
}

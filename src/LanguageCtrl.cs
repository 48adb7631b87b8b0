using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Put on a UI Text; its ID selects a row of the language table.
/// </summary>
public class LanguageCtrl : MonoBehaviour
{
    private Text ShowText;
    /// <summary>
    /// -1 means no table row, so the text is left as authored.
    /// </summary>
    public int ID = -1;

    private void Awake()
    {
        ShowText = this.GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Subscribes before the first Check so later language changes also repaint while enabled.
        LanguageManager.ChangeLanguage += Check;
        Check();
    }
    private void OnDisable()
    {
        LanguageManager.ChangeLanguage -= Check;
    }
    
    private void Check()
    {
        // With localization off there is no table, so the text is also left as authored.
        if (ID == -1 || LanguageManager.Array == null)
            return;
        // Column is the language index: column 0 Chinese, column 1 English.
        ShowText.text = LanguageManager.Array[ID][LanguageManager.LanguageID];
    }
}

/*
 * Keeps a Text showing one GameManager value, chosen by Type from score, best score and gold. It
 * updates when enabled and whenever CheckDataEvent reports that this value changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowGameData : MonoBehaviour
{
    private Text _showtext;
    private Text ShowText
    {
        get
        {
            if (_showtext == null)
                _showtext = GetComponent<Text>();
            return _showtext;
        }
    }
    public GameManager.DataType Type;

    private void OnEnable()
    {
        // The value is read again on enable, because changes raised while the component was
        // disabled were not received.
        CheckData(Type);
        GameManager.CheckDataEvent += CheckData;
    }
    private void OnDisable()
    {
        GameManager.CheckDataEvent -= CheckData;
    }

    private void CheckData(GameManager.DataType _dt)
    {
        // Events for other DataTypes are ignored, so several displays can share the one event.
        if (_dt != Type) return;
        switch (_dt)
        {
                case GameManager.DataType.Score:
                ShowText.text = GameManager.Score.ToString();
                break;
                case GameManager.DataType.ScoreRecord:
                ShowText.text = GameManager.ScoreRecord.ToString();
                break;
                case GameManager.DataType.Gold:
                ShowText.text = GameManager.Gold.ToString();
                break;
        }
    }
}

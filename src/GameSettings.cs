/*
 * ScriptableObject asset of game settings: whether to show the FPS panel, whether localization is
 * on and which language to use, plus a list of per-level entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSettings : ScriptableObject
{
    [Serializable]
    public class LvData
    {
        public int KnifeCount;
        public int Difficulty;
        public bool IsBoss;
    }
    
    public bool ShowFPS;
    public bool Localization;
    // 中/英
    public LanguageManager.LanguageType LanguageType;
    public List<LvData> LvDataList;
}

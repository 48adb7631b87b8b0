/*
 * Loads the GameSettings asset named by name from a Resources folder into the static
 * mGameSettings, which stays null until Init runs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DataManager
{
    public static List<string[]> List_GameData = new List<string[]>();

    public static string Path = "Assets/Resources";
    public static string name = "GameSettings";

    public static GameSettings mGameSettings;

    public static void Init()
    {
        
        mGameSettings = Resources.Load<GameSettings>(name);

    } 
}

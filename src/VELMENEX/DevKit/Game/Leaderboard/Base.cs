/*
 * Loads a leaderboard catalog and exposes it statically. OnInit parses each JSON string in
 * dataList into Data, logging and skipping entries that fail. Lookups search by id or name. The
 * abstract hooks declare score reporting and leaderboard display, both taking a Param with the
 * board and a CallbackInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using VELMENEX.DevKit.Game.Leaderboard;
using VELMENEX.DevKit;

namespace VELMENEX.DevKit.Game.Leaderboard
{
    public class Manager : KBI<Manager>
    {
        public string[] dataList;

        List<Data> datas;

        public override void OnInit()
        {
            base.OnInit();

            // Rebuilt on every OnInit, so no entries pile up across inits; lookups need OnInit to
            // have run first.
            datas = new List<Data>();

            if (dataList != null)
            {
                for (int i = 0; i < dataList.Length; i++)
                {
                    try
                    {
                        var data = JsonConvert.DeserializeObject<Data>(dataList[i]);
                        datas.Add(data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        public static List<Data> GetProducts
        {
            get { return Instance.datas; }
        }

        public static Data GetDataById(string id)
        {
            // Returns the first board whose id matches, or null when none does.
            return Instance.datas.Find(item => item.id == id);
        }

        public static Data GetDataByName(string name)
        {
            return Instance.datas.Find(item => item.name == name);
        }
    }

    public abstract class AReportScore : KBI<AReportScore>
    {
        public abstract void ReportScore(Param param);
    }

    public abstract class AShowLeaderboard : KBI<AShowLeaderboard>
    {
        public abstract void ShowLeaderboard(Param param);
    }

    public class Param
    {
        public Data data;
        public CallbackInfo cbi = new CallbackInfo();
    }

    /// <summary>
    /// Inherits name from the base leaderboard record and adds the id that GetDataById compares.
    /// </summary>
    public class Data : DataBase.Leaderboard.Data
    {
        public string id;
    }
}

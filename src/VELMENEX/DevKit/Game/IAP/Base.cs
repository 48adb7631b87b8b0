/*
 * Loads the purchasable product catalog and exposes it statically. OnInit turns each JSON string
 * in dataList into Data, logging and skipping entries that fail to parse. Lookups search by id or
 * name. The abstract hooks declare purchase, consume and query-all calls, each taking a Param with
 * the product and a CallbackInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using VELMENEX.DevKit.Game.IAP;
using VELMENEX.DevKit;

namespace VELMENEX.DevKit.Game.IAP
{
    public class Manager : KBI<Manager>
    {
        public string[] dataList;

        List<Data> datas;

        public override void OnInit()
        {
            base.OnInit();

            datas = new List<Data>();

            if (dataList != null)
            {
                for (int i = 0; i < dataList.Length; i++)
                {
                    try
                    {
                        var data = JsonConvert.DeserializeObject<Data>(dataList[i]);
                        // Entries keep the order of dataList, which decides which one Find returns
                        // when ids or names repeat.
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
            // Returns the list itself rather than a copy, so a caller's changes affect later
            // lookups.
            get { return Instance.datas; }
        }

        public static Data GetDataById(string id)
        {
            return Instance.datas.Find(item => item.id == id);
        }

        public static Data GetDataByName(string name)
        {
            return Instance.datas.Find(item => item.name == name);
        }
    }

    public abstract class APurchase : KBI<APurchase>
    {
        public abstract void Purchase(Param param);
    }

    public abstract class AConsume : KBI<AConsume>
    {
        public abstract void Consume(Param param);
    }

    public abstract class AQueryAll : KBI<AQueryAll>
    {
        public abstract void QueryAll(Param param);
    }

    public class Param
    {
        public Data data;
        public CallbackInfo cbi = new CallbackInfo();
    }
}

namespace VELMENEX.DevKit.Game.IAP
{
    /// <summary>
    /// Extends the base product record, so an entry's JSON can carry id, name, price, restore and
    /// subs, for example {"id":"gold1","name":"Gold","price":0.99}.
    /// </summary>
    public class Data : DataBase.Product.Data
    {
        public string id;
    }
}

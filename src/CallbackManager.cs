/*
 * Keeps CallbackInfo objects in a static table under generated string ids, so code that only
 * carries a string can reach them later. Each Set first purges entries older than LifeTime seconds
 * of unscaled time. Get returns a fresh empty CallbackInfo for an unknown or purged id instead of
 * null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CallbackManager : MonoBehaviour
{
    class CallbackData
    {
        public CallbackInfo callbackInfo;
        public float createTime;

        public CallbackData(CallbackInfo cbi)
        {
            createTime = Time.unscaledTime;
            callbackInfo = cbi;
            if (callbackInfo == null)
            {
                callbackInfo = new CallbackInfo();
            }
        }
    } 

    private const float LifeTime = 300;

    static Hashtable Callbacks = new Hashtable();

    public static string Set(CallbackInfo cbi)
    {
        var removeList = new List<object>();
        // Expired keys are gathered first and removed afterwards because a Hashtable cannot be
        // modified while it is being enumerated.
        foreach (DictionaryEntry entry in Callbacks)
        {
            var value = entry.Value as CallbackData;
            if (Time.unscaledTime - value.createTime > LifeTime)
            {
                removeList.Add(entry.Key);
            }
        }

        foreach (var key in removeList)
        {
            Callbacks.Remove(key);
        }

        var cbd = new CallbackData(cbi);
        var result = "id" + cbd.GetHashCode();
        Callbacks[result] = cbd;

        return result;
    }

    public static CallbackInfo Get(string key)
    {
        var cbd = Callbacks[key] as CallbackData;
        if (cbd == null)
        {
            return new CallbackInfo();
        }
        return cbd.callbackInfo;
    }
}

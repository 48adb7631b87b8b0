/*
 * Stores named callback chains for delegates taking zero to four arguments, keeping each arity in
 * its own Hashtable so one key can hold a separate chain per arity. Add appends to the chain that
 * Get finds, and Set replaces it. Run calls each delegate in the chain one by one with the given
 * arguments. An exception from one handler is logged to the Unity console, and the remaining
 * handlers still run.
 */
using System;
using System.Collections;
using UnityEngine;

public class CallbackInfo
{
    #region 0
    /// <summary>
    /// Parameterless chains, keyed by any object; a missing key reads as null.
    /// </summary>
    Hashtable callbacks = new Hashtable();

    public Action Get(object key)
    {
        // A null key is looked up as string.Empty, since a Hashtable cannot hold a null key.
        if (key == null)
        {
            key = string.Empty;
        }
        return callbacks[key] as Action;
    }

    public void Set(object key, Action value)
    {
        callbacks[key] = value;
    }

    public void Add(object key, Action value)
    {
        // When nothing is stored, Get returns null and null + value is just value, so the first
        // Add stores the delegate alone; Add(k, a) then Add(k, b) leaves the chain a, b, and
        // Run(k) calls a before b.
        Set(key, Get(key) + value);
    }

    public void Run(object key)
    {
        var action = Get(key); 
        if (action != null)
        {
            // Calling each entry of the invocation list separately, instead of the multicast
            // delegate as a whole, is what lets later handlers run after an earlier one throws;
            // with the chain a, b where a throws, b still runs.
            foreach (var item in action.GetInvocationList())
            {
                try
                {
                    (item as Action)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion

    #region 1
    /// <summary>
    /// One table serves every T, so a key used with both Action&lt;int&gt; and Action&lt;string&gt;
    /// holds a single entry.
    /// </summary>
    Hashtable callbacks1 = new Hashtable();

    public Action<T> Get<T>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        // The as cast yields null when the key holds a chain with other type arguments; Add then
        // starts a new chain from value and overwrites the old one, and Run with those types does
        // nothing.
        return callbacks1[key] as Action<T>;
    }

    public void Set<T>(object key, Action<T> value)
    {
        callbacks1[key] = value;
    }

    public void Add<T>(object key, Action<T> value)
    {
        Set(key, Get<T>(key) + value);
    }

    public void Run<T>(object key, T t)
    {
        var action = Get<T>(key);
        if (action != null)
        {
            foreach (var item in action.GetInvocationList())
            {
                try
                {
                    (item as Action<T>)(t);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion

    #region 2
    Hashtable callbacks2 = new Hashtable();

    public Action<T1, T2> Get<T1, T2>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        return callbacks2[key] as Action<T1, T2>;
    }

    public void Set<T1, T2>(object key, Action<T1, T2> value)
    {
        callbacks2[key] = value;
    }

    public void Add<T1, T2>(object key, Action<T1, T2> value)
    {
        Set(key, Get<T1, T2>(key) + value);
    }

    public void Run<T1, T2>(object key, T1 t1, T2 t2)
    {
        var action = Get<T1, T2>(key);
        if (action != null)
        {
            foreach (var item in action.GetInvocationList())
            {
                try
                {
                    (item as Action<T1, T2>)(t1, t2);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion

    #region 3
    Hashtable callbacks3 = new Hashtable();

    public Action<T1, T2, T3> Get<T1, T2, T3>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        return callbacks3[key] as Action<T1, T2, T3>;
    }

    public void Set<T1, T2, T3>(object key, Action<T1, T2, T3> value)
    {
        callbacks3[key] = value;
    }

    public void Add<T1, T2, T3>(object key, Action<T1, T2, T3> value)
    {
        Set(key, Get<T1, T2, T3>(key) + value);
    }

    public void Run<T1, T2, T3>(object key, T1 t1, T2 t2, T3 t3)
    {
        var action = Get<T1, T2, T3>(key);
        if (action != null)
        {
            foreach (var item in action.GetInvocationList())
            {
                try
                {
                    (item as Action<T1, T2, T3>)(t1, t2, t3);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion

    #region 4
    Hashtable callbacks4 = new Hashtable();

    public Action<T1, T2, T3, T4> Get<T1, T2, T3, T4>(object key)
    {
        if (key == null)
        {
            key = string.Empty;
        }
        return callbacks4[key] as Action<T1, T2, T3, T4>;
    }

    public void Set<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value)
    {
        callbacks4[key] = value;
    }

    public void Add<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value)
    {
        Set(key, Get<T1, T2, T3, T4>(key) + value);
    }

    public void Run<T1, T2, T3, T4>(object key, T1 t1, T2 t2, T3 t3, T4 t4)
    {
        var action = Get<T1, T2, T3, T4>(key);
        if (action != null)
        {
            foreach (var item in action.GetInvocationList())
            {
                try
                {
                    (item as Action<T1, T2, T3, T4>)(t1, t2, t3, t4);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
    #endregion
}

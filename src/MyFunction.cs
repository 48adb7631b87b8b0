/*
 * Static helpers: angles and distance in the XY plane with z ignored, a delayed-call coroutine, a
 * seconds count from the 1970 epoch, and a one-call stopwatch.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyFunction
{
    /// <summary>
	/// 计算角度[-180，180]
	/// </summary>
	public static float Angle180(Vector3 direction)
    {
        // Gives the angle to +x in the XY plane; y >= 0 gives 0 to 180 and negative y is negated,
        // so (0,-1) gives -90.
        direction.z = 0;
        if (direction.y >= 0)
            return Vector3.Angle(direction, Vector3.right);
        else
            return Vector3.Angle(direction, Vector3.right) * -1;
    }
    /// <summary>
    /// 计算角度[0,360]
    /// </summary>
    public static float Angle360(Vector3 direction)
    {
        direction.z = 0;
        if (direction.y >= 0)
            return Vector3.Angle(direction, Vector3.right);
        else
            return 360 - Vector3.Angle(direction, Vector3.right);
    }
    /// <summary>
    /// 计算2D距离
    /// </summary>
    /// <param name="pos1">点1</param>
    /// <param name="pos2">点2</param>
    public static float Distance(Vector3 pos1, Vector3 pos2)
    {
        pos1.z = 0;
        pos2.z = 0;
        return (pos1 - pos2).magnitude;
    }


    /// <summary>
    /// 延迟
    /// </summary>
    public static IEnumerator DelayDo(Action action, float DelayTime)
    {
        // Must be started with StartCoroutine; WaitForSeconds uses scaled time, so with
        // Time.timeScale at 0 the action never fires.
        yield return new WaitForSeconds(DelayTime);
        action();
    }
    /// <summary>
    /// 将日期类型转换为Int类型且精确到秒
    /// </summary>
    public static int ConvertDateTimeInt(System.DateTime time)
    {
        // The epoch is converted to local time before subtracting, so a local DateTime gives
        // seconds since the local epoch; the int result overflows about 68 years after the epoch.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

	/// <summary>
    /// 输出某个函数一次的运行时间（单位：ms）
    /// </summary>
    /// <example>
    /// PrintActionTime(()=>{ func(param1, param2);});
    /// </example>
    public static void PrintActionTime(Action action)
    {
        System.Diagnostics.Stopwatch _sw = new System.Diagnostics.Stopwatch();
        _sw.Start();
        action();
        _sw.Stop();

        // Logs the elapsed milliseconds as a bare number with no label.
        Debug.Log(_sw.Elapsed.TotalMilliseconds);
    }
}

/*
 * Shows the frame rate as the number of frames in the last second of unscaled time, kept as a
 * queue of timestamps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实时帧数计算器
/// </summary>
public class FPS : MonoBehaviour
{
    private GUIText fpsShow;

    private Queue<float> updatePoints = new Queue<float>();

    private void Awake()
    {
        fpsShow = GetComponent<GUIText>();
    }
    private void Update()
    {
        transform.SetAsLastSibling();
        while (updatePoints.Count > 0)
        {
            if (Time.unscaledTime - updatePoints.Peek() > 1)
            {
                updatePoints.Dequeue();
            }
            else
            {
                break;
            }
        }

        updatePoints.Enqueue(Time.unscaledTime);
        // The queue includes the current frame, so at 60 fps it holds 61 timestamps within 1 s and
        // shows 60.
        fpsShow.text = updatePoints.Count - 1 + " fps";
    }
}

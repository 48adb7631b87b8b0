/*
 * Tutorial panel whose Close hides itself through the shared SceneManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplanationScene :SceneCtrl {
    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.Explanation);
    }
}

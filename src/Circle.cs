/*
 * Holds a TargetJoint2D-driven body at the origin. On the game-init event it moves the object back
 * to zero, aims the joint at zero and sets the joint frequency to 20. While any trigger contact
 * lasts, and when it ends, the frequency is reset to 20.
 */
using UnityEngine;

/// <summary>
/// 环形刚体控制器
/// </summary>
public class Circle : MonoBehaviour
{
    private TargetJoint2D _tjoint;
    public TargetJoint2D Tjoint
    {
        get
        {
            if (!_tjoint)
            {
                _tjoint = GetComponent<TargetJoint2D>();
            }
            return _tjoint;
        }
    }
    private void OnEnable()
    {
        GameCtrl.GameInitEvent += Init;
    }
    private void OnDisable()
    {
        GameCtrl.GameInitEvent -= Init;
    }
    private void Init()
    {
        transform.position = Vector3.zero;

        Tjoint.target = Vector2.zero;
        Tjoint.frequency = 20f;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        //在区域内的物体会一直恢复到连接频率
        Tjoint.frequency = 20f;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        //离开区域的物体也保持连接频率
        Tjoint.frequency = 20f;
    }
}

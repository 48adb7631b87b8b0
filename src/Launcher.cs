/*
 * Spawns an active copy of Bullet at this position after Delay seconds and then every RepeatRate
 * seconds while enabled; disabling stops the schedule.
 */
using UnityEngine;

/// <summary>
/// 发射器
/// </summary>
public class Launcher : MonoBehaviour
{
    public GameObject Bullet;
    public float Delay;
    public float RepeatRate;

    private void OnEnable()
    {
        InvokeRepeating("Shoot", Delay, RepeatRate);
    }
    private void OnDisable()
    {
        CancelInvoke("Shoot");
    }
    private void Shoot()
    {
        GameObject obj = Instantiate(Bullet, transform.position, Quaternion.identity);
        obj.SetActive(true);
    }
}

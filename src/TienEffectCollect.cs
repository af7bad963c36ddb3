/*
 * Flies a pooled effect to a target, then adds its value to TotalTien if positive and despawns it
 * to the "UI" pool.
 */
using UnityEngine;

public class TienEffectCollect : MonoBehaviour
{
    public float flyTime = 0.6f;

    int value;

    public void Init(Vector3 target, int value)
    {
        this.value = value;
        LeanTween.move(gameObject, target, flyTime).setOnComplete(OnArrive);
    }

    void OnArrive()
    {
        if (value > 0)
        {
            VangManager.GetInstance().TotalTien += value;
        }
        MyPool.DespawnObj("UI", transform);
    }
}

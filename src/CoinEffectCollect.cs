/*
 * A pooled coin flies to its target over flyTime, then adds its value if positive and returns to
 * the UI pool.
 */
using UnityEngine;

public class CoinEffectCollect : MonoBehaviour
{
    public float flyTime = 0.6f;

    double value;

    public void Init(Vector3 target, double value = 0)
    {
        this.value = value;
        LeanTween.move(gameObject, target, flyTime).setOnComplete(OnArrive);
    }

    void OnArrive()
    {
        if (value > 0)
        {
            VangManager.GetInstance().AddVang(value);
        }
        MyPool.DespawnObj("UI", transform);
    }
}

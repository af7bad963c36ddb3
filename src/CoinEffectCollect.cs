using System.Collections;
using UnityEngine;

public class CoinEffectCollect : MonoBehaviour
{
    public float flyTime = 0.6f;

    double value;

    public void Init(Vector3 target, double value = 0)
    {
        this.value = value;
        StartCoroutine(Fly(target));
    }

    IEnumerator Fly(Vector3 target)
    {
        Vector3 start = transform.position;
        float time = 0;
        while (time < flyTime)
        {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(start, target, Mathf.Clamp(time / flyTime, 0, 1));
            yield return null;
        }
        if (value > 0)
        {
            VangManager.GetInstance().AddVang(value);
        }
        MyPool.DespawnObj("UI", transform);
    }
}

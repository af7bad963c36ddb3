/*
 * Returns this object to the pool named poolName time seconds after each enable; CancelInvoke
 * drops a timer left from an earlier activation.
 */
using UnityEngine;

public class AutoRecycle : MonoBehaviour {

    public string poolName;
    public float time = 1f;

    private void OnEnable() {
        CancelInvoke();
        Invoke("Deactive", time);
    }

    void Deactive() {
        if(gameObject.activeSelf)
            MyPool.DespawnObj(poolName, transform);
    }
}

/*
 * Floating label that tracks a map object: each frame it projects the target, raised 0.2 units,
 * through the map camera and places itself at that screen point through the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingText : MonoBehaviour {

    public Text textMess;
    Transform target;

    /// <summary>
    /// Until Init sets a target, Update leaves the label where it is.
    /// </summary>
    public void Init(Transform pTarget, string txt)
    {
        textMess.text = txt;
        target = pTarget;
    }

    public void UpgradeText(string txt)
    {
        textMess.text = txt;
    }

    void Update()
    {
        if (target != null)
        {
            Vector3 screenPos = GameManager.instance.mapView.mapCamera.WorldToScreenPoint(target.position + Vector3.up * 0.2f);
            screenPos.z = 8.7f;
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
            worldPos.z = -1.3f;
            transform.position = worldPos;
        }
    }
}

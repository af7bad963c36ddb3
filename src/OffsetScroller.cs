/*
 * Scrolls the Image material's main texture diagonally each frame, and restores the offset it had
 * at start once the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffsetScroller : MonoBehaviour
{
    public float scrollSpeed;
    Vector2 savedOffset;


    void Start()
    {
        savedOffset = GetComponent<Image>().material.GetTextureOffset("_MainTex");

    }

    void Update()
    {
        // Repeat wraps the offset into [0, 1).
        float y = Mathf.Repeat(Time.time * scrollSpeed, 1);
        Vector2 offset = new Vector2(-y, -y);
        GetComponent<Image>().material.SetTextureOffset("_MainTex", offset);
    }

    void OnDisable()
    {
        GetComponent<Image>().material.SetTextureOffset("_MainTex", savedOffset);

    }
}

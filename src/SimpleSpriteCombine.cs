using UnityEngine;

// Token: 0x02000010 RID: 16
[AddComponentMenu("Simple Sprite Combine")]
public class SimpleSpriteCombine : MonoBehaviour
{
}

using RalbeDor;
using UnityEngine;

// Token: 0x0200000D RID: 13
[AddComponentMenu("Mesh Sprite Sorting")]
public class MeshSpriteSorting : MonoBehaviour
{
	// Token: 0x0400001F RID: 31
	[Tooltip("Sprite sorting layer.")]
	[SortingLayer]
	public int sortingLayer;

	// Token: 0x04000020 RID: 32
	public Renderer targetRenderer;

	// Token: 0x04000021 RID: 33
	[Header("Sort Settings")]
	[Tooltip("Sprite sorting order.")]
	public int sortingOrder = -1000000000;
}

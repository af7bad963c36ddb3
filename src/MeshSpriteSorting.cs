/*
 * Stores a sorting layer, a sorting order and a target renderer as inspector data; no code here
 * applies them.
 */
using RalbeDor;
using UnityEngine;

[AddComponentMenu("Mesh Sprite Sorting")]
public class MeshSpriteSorting : MonoBehaviour
{
	[Tooltip("Sprite sorting layer.")]
	[SortingLayer]
	public int sortingLayer;

	public Renderer targetRenderer;

	[Header("Sort Settings")]
	[Tooltip("Sprite sorting order.")]
	public int sortingOrder = -1000000000;
}

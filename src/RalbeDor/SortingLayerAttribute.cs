/*
 * Marker property attribute with no data, applied to int fields such as
 * MeshSpriteSorting.sortingLayer.
 */
namespace RalbeDor
{
	public class SortingLayerAttribute : UnityEngine.PropertyAttribute
	{
		public SortingLayerAttribute()
		{
		}
	}
}

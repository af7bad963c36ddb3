namespace RalbeDor
{
	// Token: 0x02000090 RID: 144
	public class SortingLayerAttribute : UnityEngine.PropertyAttribute
	{
		// Token: 0x06000529 RID: 1321
		public SortingLayerAttribute()
		{
		}
	}
}

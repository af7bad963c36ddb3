using UnityEngine;
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class AnimatedOffset : MonoBehaviour
{
	private Material mat;
	// Use this for initialization
	void Start () 
	{
		mat = GetComponent<UnityEngine.UI.Image>().material;
	}
	
	// Update is called once per frame
	void Update ()
	{
				mat.mainTextureOffset = new Vector2(Mathf.Repeat(Time.time/6,1f), 0f);
	}
}

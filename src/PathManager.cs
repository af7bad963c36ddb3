using UnityEngine;

public class PathManager : MonoBehaviour
{
    /// <summary>
    /// Path points as 2D positions, set in the inspector.
    /// </summary>
    public Vector2[] paths;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

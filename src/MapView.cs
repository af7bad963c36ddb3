using UnityEngine;

public class MapView : MonoBehaviour
{
    public Camera mapCamera;
}

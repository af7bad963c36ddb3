using UnityEngine;

public class CameraResize : MonoBehaviour {
    Camera thisCam;
    // Use this for initialization
    void Start () {
        thisCam = GetComponent<Camera>();

        // Sets the field of view so a fixed width of world units fits any aspect ratio. An aspect
        // of 0.5 gives tan(half) = 20/20 = 1, so the field of view is 90°.
        float ratio = thisCam.aspect;
        float _unitsSize = 10;
        float _unitsWidth = 10;

        //The distance between the vertical edge of the screen and the camera height
        float defaultCameraAmount = _unitsSize / ratio;
        //The distance between the vertical edge of the screen and the camera height would be divided by twice
        float tanHalfFov = defaultCameraAmount / ( _unitsWidth * 2);
        //fov(Using ordinary triangle)
        float newFov = Mathf.Atan(tanHalfFov) * 2 / Mathf.Deg2Rad;
        thisCam.fieldOfView = newFov;
    }
}

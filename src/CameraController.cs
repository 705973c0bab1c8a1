using UnityEngine;

public class CameraController : MonoBehaviour
{
    void Start()
    {
        // Rotation rates read zero until the gyroscope is enabled.
        Input.gyro.enabled = true;
    }

    void Update()
    {
        // Negated rates, in radians per second, are turned into this frame's degrees, so the view
        // counters the device's turn.
        float step = Mathf.Rad2Deg * Time.deltaTime;
        transform.Rotate(-Input.gyro.rotationRateUnbiased.x * step, -Input.gyro.rotationRateUnbiased.y * step, -Input.gyro.rotationRateUnbiased.z * step);
    }
}

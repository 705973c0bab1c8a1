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
        // Negated rates are applied once per frame, so the view counters the device's turn.
        transform.Rotate(-Input.gyro.rotationRateUnbiased.x, -Input.gyro.rotationRateUnbiased.y, -Input.gyro.rotationRateUnbiased.z);
    }
}

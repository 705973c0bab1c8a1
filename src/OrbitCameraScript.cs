using UnityEngine;

/// <summary>
/// Keeps this object offset units in front of the main camera every frame. It follows position
/// only; its rotation is left unchanged.
/// </summary>
public class OrbitCameraScript : MonoBehaviour
{
    public float offset = 4;
    // Update is called once per frame
    void Update()
    {
        transform.position = Camera.main.transform.position + Camera.main.transform.forward*offset;
    }
}

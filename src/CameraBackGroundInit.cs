using UnityEngine;

public class CameraBackGroundInit : MonoBehaviour
{
    public GameObject itemPrefab;
    /// <summary>
    /// Holds the background instance created once in Start.
    /// </summary>
    private GameObject itemObject;

    // Start is called before the first frame update
    void Start()
    {
        // Wait for Background to be instantiated
        itemObject = GameObject.Instantiate(itemPrefab);
    }
}

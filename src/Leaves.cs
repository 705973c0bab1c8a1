/*
 * Spawns a leaves prefab when LeavesToggle is on and destroys the remembered copy when it is off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Leaves : MonoBehaviour {
    public GameObject itemPrefab;
    private GameObject itemObject;
    public void itemHandler () {
        if (! GameObject.Find("LeavesToggle").GetComponent<Toggle>().isOn){    
            if (itemObject != null) {
                Destroy (itemObject);
            }
        }
        else {
            // Each call spawns a new copy and overwrites the reference, so only the latest one can
            // be destroyed later.
            itemObject = Instantiate (itemPrefab);
        }
    }
}

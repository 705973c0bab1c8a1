using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Toggling off destroys only the last instance created here.
/// </summary>
public class Rain : MonoBehaviour {
    public GameObject itemPrefab;
    private GameObject itemObject;
    public void itemHandler () {
        if (! GameObject.Find("RainToggle").GetComponent<Toggle>().isOn){    
            if (itemObject != null) {
                Destroy (itemObject);
            }
        }
        else {
            itemObject = Instantiate (itemPrefab);
        }
    }
}

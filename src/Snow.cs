/*
 * Keeps at most one snow effect in the scene, swapping it or clearing it according to an index
 * chosen in the UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Snow : MonoBehaviour {
    public GameObject[] snowPrefabs;
    private GameObject snowObject;
    /// <summary>
    /// True only while snowObject holds an instance spawned here, so no Destroy runs before the
    /// first spawn.
    /// </summary>
    private bool snowInit;

    /// <summary>
    /// -1 clears the effect; 0 to 3 replace any current instance with that prefab, so snowPrefabs
    /// needs at least i+1 entries; other values change nothing.
    /// </summary>
    public void SnowHandler (int i) {
        switch(i){
            case -1:
                if (snowInit) {
                    Destroy(snowObject);
                }
                snowInit = false;
                break;
            case 0:
                if (snowInit) {
                    Destroy(snowObject);
                }
                snowObject = Instantiate(snowPrefabs[0]);
                snowInit = true;
                break;
            case 1:
                if (snowInit) {
                    Destroy(snowObject);
                }
                snowObject = Instantiate(snowPrefabs[1]);
                snowInit = true;
                break;
            case 2:
                if (snowInit) {
                    Destroy(snowObject);
                }
                snowObject = Instantiate(snowPrefabs[2]);
                snowInit = true;
                break;
            case 3:
                if (snowInit) {
                    Destroy(snowObject);
                }
                snowObject = Instantiate(snowPrefabs[3]);
                snowInit = true;
                break;
        }
    }
}

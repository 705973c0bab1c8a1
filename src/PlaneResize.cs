using UnityEngine;


public class PlaneResize : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        // Fills the orthographic view. For example, orthographicSize 5 on a 1080x1920 screen gives
        // height 10 and width 10 * 1080 / 1920 = 5.625.
        transform.localScale = new Vector3(Camera.main.orthographicSize * 2 * Screen.width / Screen.height, Camera.main.orthographicSize * 2, 0.1f);
    }
}

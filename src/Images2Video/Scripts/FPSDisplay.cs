/*
 * Keeps an exponentially smoothed frame time, updated after each camera render.
 */
using UnityEngine;

namespace Images2Video.Scripts
{
    public class FPSDisplay : MonoBehaviour
    {
        float deltaTime = 0.0f;

        void OnPostRender()
        {
            // Moves a tenth of the way toward the latest frame time, e.g. 0 toward 0.02 gives
            // 0.002.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        }

        void OnGUI()
        {
        }
    }
}

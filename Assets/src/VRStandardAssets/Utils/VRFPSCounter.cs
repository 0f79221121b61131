using UnityEngine;
using UnityEngine.UI;

using VRStandardAssets.Utils;
namespace VRStandardAssets.Utils
{
    /// <summary>
    /// This class is used to count the frames per second
    /// and display the value in the FPS text GUI.
    /// </summary>
    public class VRFPSCounter : MonoBehaviour
    {
        private Text m_Text;                    // Reference to the Text component

        /// <summary>
        /// Unused; the display shows the raw value of the current frame.
        /// </summary>
        const float k_SmoothingCoef = 0.1f;     // Factor used when smoothing the FPS display
        float m_DeltaTime;                   // The elapsed time between frames

        void Start()
        {
            m_Text = GetComponent<Text>();  // Cache a reference to the Text component
            // Refreshes twice a second, showing one frame's rate rather than an average.
            InvokeRepeating("FPSNum", 0, 0.5f);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                m_Text.enabled = !m_Text.enabled;
            }
        }

        void FPSNum()
        {
            // Dividing by timeScale undoes slow-motion scaling of deltaTime, e.g. 0.5 / 0.0055
            // gives about 90.
            float fps = Time.timeScale / Time.deltaTime;
            m_Text.text = Mathf.FloorToInt(fps) + " fps";
        }
    }
}

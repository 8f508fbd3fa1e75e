/*
 * Makes sure UI input has something to process. Start looks for an EventSystem and, if the scene
 * has none, creates a GameObject named EventSystem carrying an EventSystem and a
 * StandaloneInputModule. ExecuteInEditMode makes OnEnable and Start run in the editor as well.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
        private void OnEnable()
        {
            CheckEnableControlRig();
        }

        private void Start()
        {
            // if controlling from a mobile, we wanna make sure there's an EventSystem in the scene
            EventSystem eventSystem = FindObjectOfType<EventSystem>();
            // FindObjectOfType returns null when no active EventSystem exists, which triggers the
            // creation.
            if (eventSystem == null)
            {
                // create an event system
                var eventSystemObject = new GameObject("EventSystem");
                eventSystemObject.AddComponent<EventSystem>();
                // Without an input module the EventSystem would not turn pointer or touch input
                // into UI events.
                eventSystemObject.AddComponent<StandaloneInputModule>();
            }
        }

        private void CheckEnableControlRig()
        {
            EnableControlRig(true);
        }


        private void EnableControlRig(bool enabled)
        {
            foreach (Transform child in transform)
            {
            }
        }
    }
}

/*
 * Fades a Light's intensity linearly to zero over life seconds and, when killAfterLife is set,
 * destroys the object once it reaches zero.
 */
using UnityEngine;

namespace MelneNix
{
    public class BetterLightScript : MonoBehaviour
    {
        Light li;
        float initIntensity;

        [Header("Seconds to dim the light")]
        public float life = 0.2f; //Seconds to dim the light
        public bool killAfterLife = true;

        // Use this for initialization
        void Start()
        {
            //Look for light component
            if (gameObject.GetComponent<Light>())
            {
                // The starting intensity sets the step size, so the fade lasts life seconds
                // whatever the brightness.
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (gameObject.GetComponent<Light>())
            {
                // Example: intensity 2, life 0.2 and a 0.02 s frame subtract 0.2 per frame,
                // reaching 0 after 10 frames.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife && li.intensity <= 0)
                {
                    // Destroys the whole GameObject, not only the Light.
                    Destroy(gameObject);
                }
            }
        }
    }
}

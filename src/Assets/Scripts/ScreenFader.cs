/*
 * Fades a full-screen Image between colors over time. The static FadeIn and FadeOut store the
 * start color, destination, duration and start time on the shared Instance, then show the image.
 * Update blends the color along an AnimationCurve until the duration passes. Both static calls
 * need Start to have set Instance first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    public class ScreenFader : MonoBehaviour
    {

        public static ScreenFader Instance;

        public Image image;
        public AnimationCurve curve;

        private Color fadeStartColor;
        private Color fadeDestinationColor = Color.black;

        private Color actualColor;
        private float fadeStartTime;
        private float fadeTime;

        void Start()
        {
            // Unlike the other singletons, the last instance to run Start replaces Instance.
            Instance = this;
            image.gameObject.SetActive(false);
            image.color = Color.clear;
        }

        void Update()
        {
            //Fade Control
            if (image.gameObject.activeInHierarchy)
            {
                // Once past the end, blending stops and the color stays at its last value. That
                // value can fall short of the destination unless a frame lands exactly on the end.
                if (Time.time <= fadeStartTime + fadeTime)
                {
                    image.color = Color.Lerp(fadeStartColor,
                                              fadeDestinationColor,
                                              curve.Evaluate((Time.time - fadeStartTime) / fadeTime)
                                              );

                    //Save the color
                    actualColor = image.color;
                }
            }
        }

        public static void FadeIn(float time, Color _startColor)
        {
            Instance.image.color = _startColor;
            Instance.fadeStartColor = _startColor;
            Instance.fadeTime = time;
            Instance.fadeStartTime = Time.time;
            Instance.fadeDestinationColor = Color.clear;
            // After a fade in the image stays active, just transparent.
            Instance.image.gameObject.SetActive(true);
        }

        public static void FadeOut(float time, Color _endColor)
        {
            // Starting from the current color lets a fade out continue smoothly from a fade in
            // that is still running.
            Instance.fadeStartColor = Instance.image.color;
            Instance.fadeTime = time;
            Instance.fadeStartTime = Time.time;
            Instance.fadeDestinationColor = _endColor;
            Instance.image.gameObject.SetActive(true);
        }
    }
}

/*
 * Runs full-screen colour fades on one UI image through a static instance. Awake stretches this
 * RectTransform over its parent and registers itself as that instance. Fade then starts a
 * coroutine on it, so Awake must run before any Fade call, or instance is null and the call
 * throws. The coroutine shows the image, changes its alpha in 0.01-second steps and hides it again
 * at the end, so the image is only visible during a fade.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Dradetix
{
    public class Dradetix_Fade : MonoBehaviour
    {
        public UnityEngine.UI.Image _img;
        public static Dradetix_Fade instance;

        void Awake()
        {
            // Anchors of 0 to 1 with zero offsets make the rect cover its whole parent, whatever
            // its earlier size.
            RectTransform rect = transform.GetComponent<RectTransform>();
            rect.anchorMax = new Vector2(1f, 1f);
            rect.anchorMin = new Vector2(0f, 0f);
            rect.offsetMax = new Vector2(0f, 0f);
            rect.offsetMin = new Vector2(0f, 0f);
            instance = this;
        }

        public static void Fade(Color32 color, float time, FadeType type)
        {
            instance.StartCoroutine(instance.fadeColor(color, time, type));
        }

        public IEnumerator fadeColor(Color32 color, float duration, FadeType type)
        {
            _img.color = color;
            Color tempcolor = color;
            _img.gameObject.SetActive(true);
            switch (type)
            {
                case FadeType.In:
                    // In lowers alpha from 1 toward 0. With duration 0.5 that takes about 50
                    // steps, so the fade lasts roughly 0.5 seconds plus frame delays. A duration
                    // of 0 or less skips the loop.
                    for (float t = duration; t > 0.0f; t -= 0.01f)
                    {
                        tempcolor.a = t / duration;
                        _img.color = tempcolor;
                        yield return new WaitForSeconds(.01f);
                    }
                    break;
                case FadeType.Out:
                    // Out raises alpha from 0 toward 1. The image is still hidden right after the
                    // loop, so the full colour is never left on screen.
                    for (float t = 0.0f; t < duration; t += 0.01f)
                    {
                        tempcolor.a = t / duration;
                        _img.color = tempcolor;
                        yield return new WaitForSeconds(.01f);
                    }
                    break;
                // OutIn raises alpha, holds the colour for half a second, then lowers it again. It
                // takes about twice the duration plus 0.5 seconds.
                case FadeType.OutIn:
                    for (float t = 0.0f; t < duration; t += 0.01f)
                    {
                        tempcolor.a = t / duration;
                        _img.color = tempcolor;
                        yield return new WaitForSeconds(.01f);
                    }

                    yield return new WaitForSeconds(0.5f);

                    for (float t = duration; t > 0.0f; t -= 0.01f)
                    {
                        tempcolor.a = t / duration;
                        _img.color = tempcolor;
                        yield return new WaitForSeconds(.01f);
                    }
                    break;
            }

            _img.gameObject.SetActive(false);
        }
    }
}

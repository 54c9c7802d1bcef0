/*
 * Fades an image's alpha between fully transparent and fully opaque in a coroutine, after an
 * optional delay, keeping the image's colour channels. A fade-out disables the image at the end so
 * it no longer draws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFader : MonoBehaviour
{    
    public enum FADE
    {
        FadeIn,
        FadeOut
    }

    [SerializeField]
    private Image img;
    
    public void Fade(FADE fadeDir, float fadeDuration, float StartDelay)
    {
        if (img != null)
        {
            if (fadeDir == FADE.FadeOut)
            {
                StartCoroutine(FadeCoroutine(1.0f, 0.0f, fadeDuration, StartDelay, true));
            }
            if (fadeDir == FADE.FadeIn)
            {
                StartCoroutine(FadeCoroutine(0.0f, 1.0f, fadeDuration, StartDelay, false));
            }
        }
    }

    IEnumerator FadeCoroutine(float From, float To, float Duration, float StartDelay, bool DisableOnFinish)
    {
        yield return new WaitForSeconds(StartDelay);
        float t = 0f;
        Color col = img.color;
        img.enabled = true;
        img.color = new Color(col.r, col.g, col.b, From);
        while (t < 1)
        {            
            float alpha = Mathf.Lerp(From, To, t);
            img.color = new Color(col.r, col.g, col.b, alpha);
            // Duration is in scaled seconds, so the fade stalls while timeScale is 0. For example,
            // 0.5 s at 60 fps adds about 0.033 per frame, about 30 frames in all, while a zero
            // duration ends the loop after one frame.
            t += Time.deltaTime / Duration;
            yield return 0;
        }
        img.color = new Color(col.r, col.g, col.b, To);
        img.enabled = !DisableOnFinish;
    }
}

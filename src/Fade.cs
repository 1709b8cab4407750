/*
 * Fades a full-screen Image to cover or reveal the screen. FadeTo and FadeAction run a cover, then
 * load a scene or invoke an action while the screen is fully opaque, then a reveal. The enum names
 * describe the overlay, so FadeIn (revealing the scene) runs FadeDirection.Out, which takes alpha
 * from 1 to 0. FadeOut runs In, which takes alpha from 0 to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Fade : MonoBehaviour
{
    public float FadeSpeed = 1.0f;
    private Image fadeImage;

    private enum FadeDirection { In, Out }

    private void Awake()
    {
        fadeImage = GetComponent<Image>();
    }

    public void FadeIn()
    {
        StartCoroutine(IFade(FadeDirection.Out));
    }

    public void FadeOut()
    {
        StartCoroutine(IFade(FadeDirection.In));
    }

    public void FadeTo(string sceneName)
    {
        StartCoroutine(FadeAndLoadScene(sceneName));
    }

    public void FadeAction(UnityAction action)
    {
        StartCoroutine(IFadeAction(action));
    }

    /**
     * AUX
     **/

    private void SetColorImage(ref float alpha, FadeDirection fadeDirection)
    {
        SetAlpha(alpha);
        // Alpha changes by deltaTime / FadeSpeed per frame, so FadeSpeed is the fade's length in
        // seconds; at 60 fps and FadeSpeed 1 each step is about 0.0167.
        alpha += Time.deltaTime * (1 / FadeSpeed) * (fadeDirection == FadeDirection.Out ? -1 : 1);
    }

    private void SetAlpha(float a)
    {
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, a);
    }

    IEnumerator IFade(FadeDirection fadeDirection)
    {
        float alpha = fadeDirection == FadeDirection.Out ? 1 : 0;
        float fadeEndValue = fadeDirection == FadeDirection.Out ? 0 : 1;
        if (fadeDirection == FadeDirection.Out)
        {
            SetAlpha(1);
            yield return null;

            // The loop ends once alpha drops below 0, and the final alpha is then forced to
            // exactly 0.
            while (alpha >= fadeEndValue)
            {
                SetColorImage(ref alpha, fadeDirection);
                yield return null;
            }
            SetAlpha(0);
            // Disabling the Image stops the transparent overlay from drawing over the revealed
            // scene.
            fadeImage.enabled = false;


            // Runs after every reveal so Sound-tagged sources in a newly loaded scene get the
            // current SFX volume.
            GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>().UpdateSFX();
        }
        else
        {
            // The image is re-enabled because a previous reveal disabled it.
            fadeImage.enabled = true;
            SetAlpha(0);
            yield return null;

            while (alpha <= fadeEndValue)
            {
                SetColorImage(ref alpha, fadeDirection);
                yield return null;
            }
            SetAlpha(1);
        }
    }

    IEnumerator FadeAndLoadScene(string sceneName)
    {

        yield return IFade(FadeDirection.In);
        // Loading happens only after the cover has reached full alpha.
        SceneManager.LoadScene(sceneName);
        yield return IFade(FadeDirection.Out);
    }

    IEnumerator IFadeAction(UnityAction action)
    {
        yield return IFade(FadeDirection.In);
        // The action runs while the screen is black, which hides the minigame objects
        // ApplicationManager deactivates.
        action.Invoke();
        yield return IFade(FadeDirection.Out);
    }
}

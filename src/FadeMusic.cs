/*
 * Fades an AudioSource's volume between 0 and the stored volume. FadeClip fades the current clip
 * out, swaps in the new clip, restarts playback and fades back in. SetVolume stores the target
 * level that later fades scale to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeMusic : MonoBehaviour
{
    public float FadeSpeed = 0.1f;

    private AudioSource audioSource;
    private float volume = 1.0f;

    private enum FadeDirection { In, Out }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void FadeIn()
    {
        StartCoroutine(IFade(FadeDirection.In));
    }

    public void FadeClip(AudioClip clip)
    {
        StartCoroutine(FadeAndLoadClip(clip));
    }

    public void SetVolume(float f)
    {
        volume = f;
        // The lazy fetch lets ApplicationManager call this before this component's Awake has run.
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();
        audioSource.volume = f;
    }

    /**
     * AUX
     **/

    private void SetVolumeAlpha(ref float alpha, FadeDirection fadeDirection)
    {
        audioSource.volume = alpha;
        // FadeSpeed is seconds per full 0-to-1 sweep; the default 0.1 changes volume by 10 per
        // second, scaled as below.
        alpha += Time.deltaTime * (1 / FadeSpeed) * (fadeDirection == FadeDirection.Out ? -1 : 1);
    }

    private void SetClip(AudioClip clip)
    {
        audioSource.clip = clip;
    }

    IEnumerator IFade(FadeDirection fadeDirection)
    {
        // Both ends are scaled by the stored volume, so with volume 0.6 a fade-in ramps from 0 up
        // to 0.6.
        float alpha = (fadeDirection == FadeDirection.Out ? 1 : 0) * volume;
        float fadeEndValue = (fadeDirection == FadeDirection.Out ? 0 : 1) * volume;
        if (fadeDirection == FadeDirection.Out)
        {
            audioSource.volume = volume;
            yield return null;

            while (alpha >= fadeEndValue)
            {
                SetVolumeAlpha(ref alpha, fadeDirection);
                yield return null;
            }
            audioSource.volume = 0f;
        }
        else
        {
            audioSource.volume = 0;
            yield return null;

            while (alpha <= fadeEndValue)
            {
                SetVolumeAlpha(ref alpha, fadeDirection);
                yield return null;
            }

            // Setting the exact target removes the overshoot of the last step.
            audioSource.volume = volume;
        }
    }

    IEnumerator FadeAndLoadClip(AudioClip clip)
    {
        yield return IFade(FadeDirection.Out);
        SetClip(clip);
        // Play restarts the source from the start of the new clip.
        audioSource.Play();
        yield return IFade(FadeDirection.In);
    }
}

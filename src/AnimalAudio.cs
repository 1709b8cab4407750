/*
 * Plays an animal's voice clips through the attached AudioSource, either replaying the current
 * clip or cycling through Clips in order.
 */
using UnityEngine;

public class AnimalAudio : MonoBehaviour
{
    public AudioClip[] Clips;

    private AudioSource audioSource;

    private int numClips;
    private int currentClip;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        currentClip = 0;
        numClips = Clips.Length;
    }

    //Button callback
    public void PlayCurrentClip()
    {
        audioSource.Play();
    }

    public void PlayTalkingSounds()
    {
        audioSource.clip = Clips[currentClip];
        audioSource.Play();
        // With 3 clips the index advances 0, 1, 2, then wraps to 0.
        currentClip = (currentClip + 1) % numClips;
    }
}

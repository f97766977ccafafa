/*
 * Plays the point sound at a pitch that rises with the score, and plays the game-over sound before
 * running a callback.
 */
using System.Collections;
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class SoundManagerr : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip audioClipPoint;
    public AudioClip audioClipGameOver;
    /// <summary>
    /// Pitch climbs by 1.6^(1/12) per point, so it is 1.6 at 12 points and about 2.56 at 24.
    /// </summary>
    private float scale = Mathf.Pow(1.6f, .5f / 6f);

    public void PlayPointSound(int point)
    {
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();

        audioSource.pitch = Mathf.Pow(scale, point);
        audioSource.PlayOneShot(audioClipPoint);
    }

    public void PlayGameOverSound(Action onCompleted)
    {
        StartCoroutine(PlayGameOver(onCompleted));
    }

    private IEnumerator PlayGameOver(Action onCompleted)
    {
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();

        audioSource.Stop();
        audioSource.pitch = 1;
        audioSource.PlayOneShot(audioClipGameOver);
        // The callback runs after three quarters of the clip; WaitForSeconds uses scaled time, so
        // a higher score shortens the real wait.
        yield return new WaitForSeconds(audioClipGameOver.length * .75f);
        onCompleted?.Invoke();
    }
}

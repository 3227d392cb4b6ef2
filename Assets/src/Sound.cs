/*
 * Serializable settings for one sound, which SetAudioSource copies (clip, volume, loop) onto a
 * given AudioSource.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Sound
{
    public AudioClip clip;

    public string name;

    [Range(0f,1f)]
    public float volume;

    public bool loop;

    public void SetAudioSource(AudioSource audioSource)
    {
        audioSource.clip = this.clip;
        audioSource.volume = this.volume;
        audioSource.loop = this.loop;
    }
}

/*
 * Singleton with two audio sources. The countdown and go clips share otherSound, and the crash
 * clip uses carSound, so starting a clip replaces whatever that source was playing.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> {

    public AudioSource otherSound;

    public AudioSource carSound;

    public AudioClip clip123;

    public AudioClip crashClip;

    public AudioClip goClip;

    public void Play123Sound()
    {
        otherSound.clip = clip123;
        otherSound.Play();
    }

    public void PlayCrashSound()
    {
        carSound.clip = crashClip;
        carSound.Play();

    }

    public void PlayGoSound()
    {
        otherSound.clip = goClip;
        otherSound.Play();
    }
}

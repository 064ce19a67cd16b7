/*
 * Plays one-shot clips loaded by name from Resources under Sound/, scaled by the public volume.
 * They go through an AudioSource that Awake adds, so PlaySound needs Awake to have run first.
 */
using BelviNia;
using UnityEngine;

public class SoundManger : MonoSingleton<SoundManger>
{
    public float volume = 1;
    AudioSource audioSource;

    protected override void Awake()
    {
        base.Awake();
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySound(string name)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name), volume);
    }
}

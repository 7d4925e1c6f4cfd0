using UnityEngine;

/// <summary>
/// Plays the sound effects on one AudioSource; Grill and pauseMenu find it by the tag "Audio".
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource SFXSource;
    public AudioClip grill;

    public void PlaySFX(AudioClip clip)
    {
        SFXSource.clip = clip;
        SFXSource.Play();
    }

    public void StopSFX()
    {
        SFXSource.Stop();
    }
}

/*
 * Base sound component that wraps one required AudioSource; callers pick clips from listAudio by
 * index or pass clips directly. Playback is skipped while audio is disabled or the object is
 * inactive. Awake subscribes PauseSound to AudioController.audioPause and OnDestroy unsubscribes,
 * so subclasses that override either must call the base.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlay : MonoBehaviour
{
    public AudioClip[] listAudio;

    protected AudioSource _audioSource;

    protected virtual void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        AudioController.audioPause += PauseSound;
    }

    protected virtual void OnDestroy()
    {
        AudioController.audioPause -= PauseSound;
    }

    public void PlayOneShot(AudioClip clip)
    {
        // One-shots are also skipped when the effects volume is 0.05 or below; when they do play,
        // they layer over the current clip.
        if (!AudioController.isAudioEnable || AudioController.soundEfxVolume <= 0.05f) return;

        if (!gameObject.activeInHierarchy) return;

        _audioSource.PlayOneShot(clip);
    }
    public void PlayOneShot(int soundIndex)
    {
        PlayOneShot(listAudio[soundIndex]);
    }
    public void Play(AudioClip clip, bool isLoop = false)
    {
        if (!AudioController.isAudioEnable) return;

        if (!gameObject.activeInHierarchy) return;

        // Replaces whatever clip the single source was playing, including a loop.
        _audioSource.clip = clip;
        _audioSource.loop = isLoop;
        _audioSource.Play();
    }

    public void Play(int soundIndex, bool isLoop = false)
    {
        Play(listAudio[soundIndex],isLoop);
    }

    public void StopSound()
    {
        _audioSource.Stop();
    }

    private void PauseSound(bool isPause)
    {
        if (!AudioController.isAudioEnable) return;

        if (!gameObject.activeInHierarchy) return;

        if (isPause)
        {
            _audioSource.Pause();
        }
        else
        {
            _audioSource.UnPause();
        }
    }
}

/*
 * Plays clips by name through two AudioSources that Awake creates, so every play call needs Awake
 * to have run first. Effects overlap through PlayOneShot, while music swaps the clip on the
 * looping source.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name: short effects on one source, the looping background
/// music on another. Nothing is played while GamePoorManager.SoundOn is 0.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioClip[] audioClips;          //所有音效，按名字查找

    private AudioSource normalSource;       //音效
    private AudioSource bgSource;           //背景音乐

    public static AudioManager Instance { get; private set; }

    private void Awake()
    {
        // A later AudioManager's Awake overwrites Instance.
        Instance = this;
        normalSource = gameObject.AddComponent<AudioSource>();
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
    }

    public void PlayNormalSound(string name, float volume = 1)
    {
        AudioClip clip = GetClip(name);
        // GetClip runs even when sound is off, so an unknown name still logs a warning.
        if (!CanPlay() || clip == null)
        {
            return;
        }
        normalSource.PlayOneShot(clip, volume);
    }

    public void PlayBgSound(string name)
    {
        AudioClip clip = GetClip(name);
        if (!CanPlay() || clip == null)
        {
            return;
        }
        // Play restarts the music from its start, even when the same clip is already playing.
        bgSource.clip = clip;
        bgSource.Play();
    }

    public void StopBgSound()
    {
        bgSource.Stop();
    }

    private bool CanPlay()
    {
        // Returns false until GamePoorManager exists, so early calls play nothing.
        return GamePoorManager._instance != null && GamePoorManager._instance.SoundOn != 0;
    }

    private AudioClip GetClip(string name)
    {
        if (audioClips == null)
        {
            return null;
        }
        // When two clips share a name, the earlier array entry wins.
        for (int i = 0; i < audioClips.Length; i++)
        {
            if (audioClips[i] != null && audioClips[i].name == name)
            {
                return audioClips[i];
            }
        }
        Debug.LogWarning("没有找到音效: " + name);
        return null;
    }
}

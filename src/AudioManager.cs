/*
 * Plays the game's sound through two sources held by one instance that survives scene loads. Short
 * effects go out as one-shots on one source so they can overlap. The looping background track
 * plays on the other source, and each background call swaps its clip.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;
    [SerializeField] private AudioClip buttonClip;
    [SerializeField] private AudioClip levelButtonClip;
    [SerializeField] private AudioClip gameOverClip;
    [SerializeField] private AudioClip gameCompleteClip;
    [SerializeField] private AudioClip menuBGClip;
    [SerializeField] private AudioClip gamePlayBGClip;

    /// <summary>
    /// Set by the first instance to wake; SharedInstance returns null to any caller that runs
    /// before that Awake.
    /// </summary>
    private static AudioManager _instance;

    public static AudioManager SharedInstance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The first copy persists across scene loads, and any later copy, such as one placed again in
    /// a reloaded scene, destroys itself at once.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public void PlayButtonClickedSound()
    {        
        sfxSource.PlayOneShot(buttonClip);
    }

    public void PlayLevelButtonSound()
    {
        sfxSource.PlayOneShot(levelButtonClip);
    }

    public void PlayGameOverSound()
    {
        sfxSource.PlayOneShot(gameOverClip);
    }

    public void PlayGameCompleteSound()
    {
        sfxSource.PlayOneShot(gameCompleteClip);
    }

    public void PlayMenuBGSound(float volume = 0f)
    {
        // Zero is the default and means keep the current volume, so a volume of exactly 0 can't be
        // set through this call.
        if(volume != 0f)
            musicSource.volume = volume;
        musicSource.clip = menuBGClip;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void PlayGamePlayBGSound(float volume = 0f)
    {
        if(volume != 0f)
            musicSource.volume = volume;
        musicSource.clip = gamePlayBGClip;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void PauseBGMusic()
    {
        musicSource.Pause();
    }

    public void StopBGMusic()
    {
        musicSource.Stop();
    }
}

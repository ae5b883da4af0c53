/*
 * Plays looping background music on one AudioSource and one-shot effects on a second, so effects
 * never cut the music. The singleton survives scene loads, and any later copy destroys its whole
 * GameObject in Awake.
 */
using UnityEngine;

/// <summary>
/// Persistent singleton that plays the background music tracks and the sound effects.
/// </summary>
public class SoundManagerBehavior : MonoBehaviour
{
    public enum BGMTrack
    {
        entrance = 0,
        mainLoop = 1,
        mid = 2
    };

    //VARIABLES
    public AudioSource bgmSource;
    public AudioSource sfxSource;

    /// <summary>
    /// Indexed by (int)BGMTrack.
    /// </summary>
    public AudioClip[] bgmClips;
    public AudioClip playerDeathSFX;

    private static SoundManagerBehavior _instance;

    //PROPERTIES
    public static SoundManagerBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManagerBehavior>();
                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    //METHODS
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != instance)
            {
                // This destroys the GameObject, not just the component, so anything else on that
                // object goes too.
                Destroy(gameObject);
            }
        }
    }

    public void PlayBGM(BGMTrack track)
    {
        // The track value is cast to an index into bgmClips, so mid (2) needs at least three
        // clips.
        bgmSource.clip = bgmClips[(int)track];
        bgmSource.loop = true;
        bgmSource.Play();
    }

    public void PlayPlayerDeathSFX()
    {
        // PlayOneShot on the separate effect source leaves the current music clip playing.
        sfxSource.PlayOneShot(playerDeathSFX);
    }
}

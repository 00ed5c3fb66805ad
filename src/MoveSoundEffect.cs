using UnityEngine;

/// <summary>
/// Plays the runner's move sounds on its own AudioSource, the one MusicManager holds as moveAudio.
/// </summary>
public class MoveSoundEffect : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip whip;
    public AudioClip jump;
    public AudioClip slide;

    public static MoveSoundEffect Instance { get; set; }
    void Awake()
    {
        // Like EffectAudioManager, only the first instance survives scene loads.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayWhipSound()
    {
        Play(whip);
    }

    public void PlayJumpSound()
    {
        Play(jump);
    }

    public void PlaySlideSound()
    {
        Play(slide);
    }

    void Play(AudioClip clip)
    {
        audioSource.Stop();
        audioSource.clip = clip;
        audioSource.Play();
    }
}

/*
 * Keeps one sound-effect player alive across scene loads and plays each requested clip through its
 * single AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;


public class EffectAudioManager : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip coin;
    public AudioClip tatum;
    public AudioClip jetpack;
    public AudioClip tatum10;

    public static EffectAudioManager Instance { get; set; }
    void Awake()
    {
        // A later copy, such as one created when this scene reloads, destroys itself, so Instance
        // keeps pointing at the first one.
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
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayCoinSound()
    {
        // Stopping first means a new effect cuts off the previous one instead of overlapping it.
        audioSource.Stop();
        audioSource.clip = coin;
        audioSource.Play();
    }

    public void PlayTatumSound()
    {
        audioSource.Stop();
        audioSource.clip = tatum;
        audioSource.Play();
    }

    public void PlayJetpack()
    {
        audioSource.Stop();
        audioSource.clip = jetpack;
        audioSource.Play();
    }

    public void Play10TatumSound()
    {
        audioSource.Stop();
        audioSource.clip = tatum10;
        audioSource.Play();
    }


}

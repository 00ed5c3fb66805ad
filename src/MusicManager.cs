/*
 * Keeps one background-music source alive across scene loads and copies its volume onto the effect
 * and move sources. Start reads the volume from SaveManager, so SaveManager must already have
 * loaded. A volume of 0 means muted, and PauseMusic and Unpause do nothing in that state.
 * MuteAudio and UnmuteAudio write the new volume into the save state but do not save it to disk.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    public static MusicManager Instance;

    AudioSource audioSource;
    public AudioSource effectAudio;
    public AudioSource moveAudio;

    void Awake()
    {
        // A second copy brought in by a reloaded scene destroys itself, so only the first one
        // survives.
        if(Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = SaveManager.Instance.GetAudio();
        if (audioSource.volume > 0)
        {
            effectAudio.volume = audioSource.volume;
            moveAudio.volume = audioSource.volume;
            // When not muted, music starts 4 seconds after Start rather than at once.
            Invoke("PlayFirstTime", 4f);
        }
        else
        {
            effectAudio.volume = 0;
            moveAudio.volume = 0;
        }
    }

    void PlayFirstTime()
    {
        Unpause();
    }

    public void MuteAudio()
    {
        audioSource.volume = 0;
        effectAudio.volume = 0;
        moveAudio.volume = 0;
        SaveManager.Instance.SetAudio(audioSource.volume);
    }

    public void UnmuteAudio()
    {
        // Unmuting always restores 0.7, the SaveState default, and not the volume used before
        // muting.
        audioSource.volume = 0.7f;
        effectAudio.volume = audioSource.volume;
        moveAudio.volume = audioSource.volume;
        SaveManager.Instance.SetAudio(audioSource.volume);
    }

    public void PauseMusic()
    {
        if (audioSource.volume > 0)
        {
            audioSource.Pause();
        }
    }

    public void Unpause()
    {
        if (audioSource.volume > 0)
        {
            audioSource.Play();
        }
    }
}

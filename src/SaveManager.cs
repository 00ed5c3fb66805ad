/*
 * Holds the game's persistent SaveState in a single surviving instance and stores it in
 * PlayerPrefs under "save" as serialized text encrypted by Helper. Awake loads it once. The
 * setters only change the in-memory state, so nothing reaches disk until Save is called. When no
 * entry exists, Load creates a fresh state and saves it at once.
 */
using UnityEngine;
using System;

public class SaveManager : MonoBehaviour
{

    static SaveManager instance;
    public static SaveManager Instance { get { return instance; } set { instance = value; } }

    public SaveState state;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            Load();
        }
    }

    public void Save()
    {
        // Save serializes and then encrypts; Load undoes this in reverse order, decrypting before
        // it deserializes.
        PlayerPrefs.SetString("save", Helper.Encrypt(Helper.Serialize<SaveState>(state)));
    }

    public void Load()
    {
        if (PlayerPrefs.HasKey("save"))
        {
            state = Helper.Deserialize<SaveState>(Helper.Decrypt(PlayerPrefs.GetString("save")));
            // Every load zeroes coins and multipliers, and a tutorial below stage 6 starts again
            // from 0.
            state.coins = 0;
            state.multipliers = 0;
            if(state.tutorial < 6)
            {
                state.tutorial = 0;
            }
        }
        else
        {
            state = new SaveState();
            Save();
            Debug.Log("No save file found, creating a new one");
        }
    }

    public void SetHighScore(int highScore)
    {
        state.highScore = highScore;
    }

    public int GetHighScore()
    {
        return state.highScore;
    }

    public void SetTatumCollected(int tatumCollected)
    {
        state.tutamCollected = tatumCollected;
    }

    public int GetTatumCollected()
    {
        return state.tutamCollected;
    }

    public void SetCoins(int coins)
    {
        state.coins = coins;
    }

    public int GetCoins()
    {
        return state.coins;
    }

    public void SetAudio(float audioState)
    {
        state.audio = audioState;
    }

    public float GetAudio()
    {
        return state.audio;
    }

    public void SetCoinsTimefbShare()
    {
        // Stored as DateTime.ToBinary text, so FromBinary below gets the same local time back.
        state.lastTimeBuyCoinsByFb = DateTime.Now.ToBinary().ToString();
    }

    public DateTime GetCoinsTimefbShare()
    {
        // "0" or empty means no share has been recorded; returning the current time makes the
        // elapsed time 0.
        if(state.lastTimeBuyCoinsByFb == "0" || state.lastTimeBuyCoinsByFb == string.Empty)
        {
            return DateTime.Now;
        }

        return DateTime.FromBinary(Convert.ToInt64(state.lastTimeBuyCoinsByFb));
    }

    public void ResetState()
    {
        // Only the stored entry is deleted; state in memory stays as it is, and a later Save
        // writes it back.
        PlayerPrefs.DeleteKey("save");
    }
}

[System.Serializable]
public class SaveState
{
    public int highScore;
    public int tutamCollected;
    public int coins;
    public bool sharedfbforcoins;
    public int multipliers;
    public int tutorial;
    /// <summary>
    /// New states start at 0.7 volume, the same level UnmuteAudio restores.
    /// </summary>
    public float audio = 0.7f;
    public string lastTimeBuyCoinsByFb = string.Empty;

}

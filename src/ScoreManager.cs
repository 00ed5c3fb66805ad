/*
 * Keeps the current run's score, the high score and the collected item count, and pushes each
 * change to UIGameManager. InvokeScoreIncrease starts a 0.2-second tick that adds scoreModifier
 * while GameManager reports the game in progress. The modifier becomes 2 after 30 collected items
 * or through ActivateMultiplier, and a 0.1-second timer drives the UI countdown until it is back
 * to 1. PauseGame and ResumeGame stop and restart both repeating timers. Results reach disk only
 * through SaveScore, which also runs on quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    int score;
    int highScore;
    int tatumCollected;
    /// <summary>
    /// Latches once the run passes the old record; from then on highScore follows score on every
    /// tick.
    /// </summary>
    bool newHighScore;
    int coin;
    int scoreModifier = 1;

    public static ScoreManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        highScore = SaveManager.Instance.GetHighScore();
        // The count starts from the saved value, so progress toward the next 30 carries over
        // between runs.
        tatumCollected = SaveManager.Instance.GetTatumCollected();
        UIGameManager.Instance.UpdateHighScore(highScore);
        UIGameManager.Instance.UpdateTatum(tatumCollected);
    }
	
    public void InvokeScoreIncrease()
    {
        // The first tick is immediate and then every 0.2 s, so the score rises by 5 per second at
        // x1 and 10 at x2.
        InvokeRepeating("IncreaseScore", 0, 0.2f);
    }

	void IncreaseScore () {
        if (GameManager.Instance.InGame())
        {
            score += scoreModifier;
            UIGameManager.Instance.UpdateScore(score);
            if(!newHighScore && score > highScore)
            {
                // A first record, made when the old high score is 0, is not announced.
                if(highScore > 0)
                {
                    UIGameManager.Instance.ShowInIndicatorPanel("New High Score", 65);
                }
                newHighScore = true;
            }
            if (newHighScore)
            {
                highScore = score;
                UIGameManager.Instance.UpdateHighScore(highScore);
            }
        }
    }

    public void UpdateTatum()
    {
        tatumCollected++;
        UIGameManager.Instance.UpdateTatum(tatumCollected);
        // Every 30th collected item doubles the score while the timer runs, and the count restarts
        // at 0. A timer still running starts over.
        if(tatumCollected == 30)
        {
            scoreModifier = 2;
            UIGameManager.Instance.UpdateModifier(scoreModifier);
            UIGameManager.Instance.ShowModifierTimeBar();
            CancelInvoke("DecreaseModifierTimer");
            InvokeRepeating("DecreaseModifierTimer", 0, 0.1f);
            tatumCollected = 0;
        }
    }

    public void ActivateMultiplier()
    {
        scoreModifier = 2;
        UIGameManager.Instance.UpdateModifier(scoreModifier);
        UIGameManager.Instance.ShowModifierTimeBar();
        InvokeRepeating("DecreaseModifierTimer", 0, 0.1f);
    }

    public void UpdateCoin()
    {
        coin++;
        // Each coin adds one to the saved total; coin is this run's count.
        SaveManager.Instance.state.coins++;
        UIGameManager.Instance.UpdateCoins(coin);
    }

    void DecreaseModifierTimer()
    {
        UIGameManager.Instance.DecreaseModifierTimer();
        // The timer stops once the bar has run out and the UI has put the score back to x1.
        if(scoreModifier == 1)
        {
            CancelInvoke("DecreaseModifierTimer");
        }
    }

    public int GetScore()
    {
        return score;
    }

    public int GetHighScore()
    {
        return highScore;
    }

    /// <summary>
    /// Writes the high score and the item count into the save and then saves to disk; the whole
    /// state is written, so coins added by UpdateCoin are stored too.
    /// </summary>
    public void SaveScore()
    {
        SaveManager.Instance.SetHighScore(highScore);
        SaveManager.Instance.SetTatumCollected(tatumCollected);
        SaveManager.Instance.Save();
    }

    void OnApplicationQuit()
    {
        SaveScore();
    }

    public void UpdateModifier(int modif)
    {
        scoreModifier = modif;
    }

    public void PauseGame()
    {
        // The countdown is stopped only while x2 is active, and ResumeGame restarts it under the
        // same check.
        if(scoreModifier > 1)
        {
            CancelInvoke("DecreaseModifierTimer");
        }
        CancelInvoke("IncreaseScore");
        
    }

    public void ResumeGame()
    {
        if(scoreModifier > 1)
        {
            InvokeRepeating("DecreaseModifierTimer", 0, 0.1f);
        }
        // The score ticks once at once on resume and then every 0.2 s.
        InvokeRepeating("IncreaseScore", 0, 0.2f);
    }
}

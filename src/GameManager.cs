/*
 * Runs one play session. LaunchGame starts it. Update walks a saved six-step swipe tutorial, then
 * switches GroundManager to the jetpack phase once enough unpaused time has passed. Pausing
 * records the moment and resuming adds the gap to diffTime, so elapsed time skips pauses. GameOver
 * freezes ground and score, shows the game-over panel and a second later readies a continue that
 * ResumeGame picks up. Multiplier counts are kept locally and mirrored in the saved state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

  private PlayerController playerController;

  public static GameManager Instance { set; get; }
  public bool isGameStarted = false;
  public Text highScoreText;
  public Text multipliersText;
  private int multipliers;
  private float timeBeganGame;
  private float pauseTime;
  /// <summary>
  /// Total seconds spent paused, summed by ResumeGame and subtracted from elapsed time in Update.
  /// </summary>
  private float diffTime;
  private float timeSinceLoadGame;
  public bool gamePaused = false;
  //Jetpack  
  private float timeToLaunchJetpack = 20;
  /// <summary>
  /// Added to the gap before the next jetpack, then increased by 5 in ResetPhase.
  /// </summary>
  private float timeToLaunchJetPackModifier = 5;
  /// <summary>
  /// Keeps ExecutePhase(1) to one call per jetpack until ResetPhase clears it.
  /// </summary>
  private bool phaseExecuted = false;

  public Text tapeToText;
  public GameObject tapButton;

  /// <summary>
  /// True once the current tutorial step's prompt is shown; cleared when the step advances so the
  /// next prompt shows once.
  /// </summary>
  private bool tutoShowed = false;

  void Awake(){
    Instance = this;
  }

  void Start () {
    playerController = FindObjectOfType<PlayerController>();
    highScoreText.text = SaveManager.Instance.GetHighScore().ToString();
  }
  
  void Update () {
    if(isGameStarted && !gamePaused){
      //Tutorial
      if(SaveManager.Instance.state.tutorial < 6){
        // Steps 0 to 5 each show one prompt and wait for the matching swipe: right, left, left,
        // right, up, down.
        if(SaveManager.Instance.state.tutorial == 0){
          if(!tutoShowed){
            TutoPanelManager.Instance.SwipeRight();
            tutoShowed = true;
          }
          if(MobileInput.Instance.SwipeRight){
            SaveManager.Instance.state.tutorial += 1;
            tutoShowed = false;
          }
        }else if(SaveManager.Instance.state.tutorial == 1){
          //swipe left
          if(!tutoShowed){
            TutoPanelManager.Instance.SwipeLeft();
            tutoShowed = true;
          }
          if(MobileInput.Instance.SwipeLeft){
            SaveManager.Instance.state.tutorial += 1;
            tutoShowed = false;
          }
        }else if(SaveManager.Instance.state.tutorial == 2){
          //swipe left
          if(!tutoShowed){
            TutoPanelManager.Instance.SwipeLeft();
            tutoShowed = true;
          }
          if(MobileInput.Instance.SwipeLeft){
            SaveManager.Instance.state.tutorial += 1;
            tutoShowed = false;
          }
        }else if(SaveManager.Instance.state.tutorial == 3){
          //swipe right
          if(!tutoShowed){
            TutoPanelManager.Instance.SwipeRight();
            tutoShowed = true;
          }
          if(MobileInput.Instance.SwipeRight){
            SaveManager.Instance.state.tutorial += 1;
            tutoShowed = false;
          }
        }else if(SaveManager.Instance.state.tutorial == 4){
          //swipe up
          if(!tutoShowed){
            TutoPanelManager.Instance.SwipeUp();
            tutoShowed = true;
          }
          if(MobileInput.Instance.SwipeUp){
            SaveManager.Instance.state.tutorial += 1;
            tutoShowed = false;
          }
        }else if(SaveManager.Instance.state.tutorial == 5){
          if(!tutoShowed){
            TutoPanelManager.Instance.SwipeDown();
            tutoShowed = true;
          }
          //swipe down
          if(MobileInput.Instance.SwipeDown){
            // Reaching 6 ends the tutorial: scoring, the modifier and continue buttons and the
            // speed increase start, and progress is saved.
            SaveManager.Instance.state.tutorial++;
            TutoPanelManager.Instance.Reset();
            TutoPanelManager.Instance.ShowText();
            ScoreManager.Instance.InvokeScoreIncrease();
            UIGameManager.Instance.ShowModifierButton();
            UIGameOverManager.Instance.ShowContinueButton();
            SaveManager.Instance.Save();
            playerController.InitIncreaseSpeed();
            tutoShowed = false;
          }
        }
      }
            
      

      // For example, launched at 10 s, now 40 s, paused 5 s in total: 40 - 10 - 5 = 25 s of play.
      timeSinceLoadGame = Time.time - timeBeganGame - diffTime;
      if(timeSinceLoadGame >= timeToLaunchJetpack && !phaseExecuted){
        GroundManager.Instance.ExecutePhase(1);
        phaseExecuted = true;
      }
    }
  }  

  public void LaunchGame(){
    tapButton.SetActive(false); 
    isGameStarted = true;

    // An unfinished tutorial always restarts from step 0, with the buttons hidden until it is
    // done.
    if(SaveManager.Instance.state.tutorial < 6){
      SaveManager.Instance.state.tutorial = 0;
      UIGameManager.Instance.HideModifierButton();
      UIGameOverManager.Instance.HideContinueButton();
    }
 
    gamePaused = false;
    timeBeganGame = Time.time;
    multipliers = SaveManager.Instance.state.multipliers;
    multipliersText.text = multipliers.ToString();

    UIGameManager.Instance.TurnOffMenu();
    UIGameManager.Instance.TurnOnGameMenu();
    playerController.InitGame();
    GroundManager.Instance.InitGame();
    // After the tutorial, scoring starts at once; during it, completing step 5 starts it instead.
    if(SaveManager.Instance.state.tutorial >= 6){
      ScoreManager.Instance.InvokeScoreIncrease();
    }    
  }

  public void EndGame(){
    //save current score before going to the next scene
    ScoreManager.Instance.SaveScore();
    // Reloads the same scene GoBackToMenu loads, so the only difference is the saved score.
    SceneManager.LoadScene("Game");
  }

  public void GoBackToMenu(){
    SceneManager.LoadScene("Game");
  }

  public bool InGame(){
    return isGameStarted;
  }

  public void PauseGame(){   
    // ResumeGame uses this moment to add the pause length to diffTime.
    pauseTime = Time.time;
    gamePaused = true;   

    GroundManager.Instance.PauseGame();
    ScoreManager.Instance.PauseGame();
    playerController.PauseGame();
  }

  public void ResumeGame(){
    tapButton.SetActive(false); 
    // Paused at 30 s and resumed at 34 s adds 4 s.
    diffTime = diffTime + (Time.time - pauseTime);
    gamePaused = false;
 
    GroundManager.Instance.ResumeGame();
    ScoreManager.Instance.ResumeGame();
    playerController.ResumeGame();
  }
  
  public void GoMultiplier(){
    //button multiplier can be disable while game is over but will shoot an error
    if(!isGameStarted || gamePaused) return;
    
    // Uses one multiplier, keeping the shown count and the saved count in step; with none left it
    // pauses and opens the shop.
    if(multipliers > 0){
      ScoreManager.Instance.ActivateMultiplier();
      multipliers--;
      multipliersText.text = multipliers.ToString();
      SaveManager.Instance.state.multipliers--;
    } else {     
      PauseGame();
      UIShopManager.Instance.ShowPanel();
    }
  }

  public void UpdateShopItem(){
    multipliers = SaveManager.Instance.state.multipliers;
    multipliersText.text = multipliers.ToString();
  }

  public void ActivateJetpack(){
    if(playerController.IsFlying())
      return;

    playerController.Fly();
  }

  /// <summary>
  /// Unlike PauseGame, this leaves the player controller running, pauses music and shows the
  /// game-over panel; pauseTime is set so a later ResumeGame discounts this stop too.
  /// </summary>
  public void GameOver(){
    MusicManager.Instance.PauseMusic();
    
    pauseTime = Time.time;
    gamePaused = true;   

    GroundManager.Instance.PauseGame();    
    ScoreManager.Instance.PauseGame();    
    UIGameOverManager.Instance.ShowPanel();
    
    // Called by name after 1 second, so renaming PrepareContinueGame breaks this call.
    Invoke("PrepareContinueGame", 1);
    
  }

  /// <summary>
  /// Shows the tap button again; ResumeGame hides it and restarts ground, score and player.
  /// </summary>
  public void PrepareContinueGame(){
    playerController.GoBackToIdle();
    CameraFollow.Instance.ResetCamera();
    tapeToText.text = "Tap to Continue";
    tapButton.SetActive(true);    
    GroundManager.Instance.PrepareContinueGame();
  }

  public void ResetPhase(){
    phaseExecuted = false;
    // The next jetpack comes 20 s plus the modifier after this one ends, e.g. at 25s elapsed with
    // 5 the next is at 50, then the gap grows by 5 more.
    timeToLaunchJetpack = timeSinceLoadGame + 20 + timeToLaunchJetPackModifier;
    timeToLaunchJetPackModifier += 5;
  }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Takes care of the entire scene. This include static variables of score, boats (enemies) destroyed
/// and also use to check for win and lose status depending upon if the player's health and boats destroyed
/// reaches a pre-defined number.
/// </summary>
public class SceneManagement : MonoBehaviour {

    public static SceneManagement Instance;
    
    // Pre-determined number of enemies to be destroyed
    public int BoatsToDestroy = 10;

    // Time and start time of the game. Timer is decreased by Delta time
    public float Timer;
    public float StartTime;

    // number of enemies destroyed
    public int BoatsDestroyed;

    // Shows the to-be-displayed score onscreen
    public Text CurrentScore;

    // Shows the Pre-determined score to be displayed onscreen
    public Text TotalScore;

    public Image screamCooldown;
    public Image jumpCooldown;

    // Heart icons to be destroyed when the player gets hurt by the enemy
    public Image[] Hearts;

    public GameObject GameOverScreen;
    public GameObject WinImage;
    public GameObject LoseImage;

    private void Start() {
        
        // Instance is assigned in Start, so any call to it in another script's Start that runs
        // first finds it still null.
        Instance = this;
        
        BoatsDestroyed = 0;
        Timer = StartTime;
        CurrentScore.text = BoatsDestroyed.ToString();
        TotalScore.text = BoatsToDestroy.ToString();

        // This restores the time scale that a previous game over set to 0 before the scene was
        // reloaded.
        Time.timeScale = 1f;
    }

    private void Update() {
       
        // The timer
        Timer -= Time.deltaTime;

    }

    /// <summary>
    /// Called when the player gets hurt. Every time the player loses a life, one heart is destroyed from the canvas UI screen.
    /// </summary>
    public void DeductHeart(int curHealth) {
        print(curHealth);
        // curHealth is used as the index, so Hearts must have at least TotalHealth entries and a
        // negative value throws.
        Destroy(Hearts[curHealth]);
    }

    /// <summary>
    /// When the player manages to win, the screen freezes and indicates the win status. Time.timeScale = 0f
    /// seizes all movement.
    /// </summary>
    public void GameOverWin() {
        GameOverScreen.SetActive(true);
        WinImage.SetActive(true);
        // Setting timeScale to 0 stops WaitForSeconds and deltaTime-driven motion, but Update
        // still runs.
        Time.timeScale = 0;
    }

    /// <summary>
    /// When the player loses, the screen freezes and indicates the lose status. Time.Timescale = 0f 
    /// seizes all movement.
    /// </summary>
    public void GameOverLose() {
        GameOverScreen.SetActive(true);
        LoseImage.SetActive(true);
        print("You Lose :(");
        Time.timeScale = 0;
    }

    /// <summary>
    /// Represents the number of boats destroyed on the screen for the player to know how many there are left.
    /// Once the number of boats destroyed by the player goes equal to or over the number of specified boats to destroy,
    /// the game ends and the player wins. The screen freezes when the player wins.
    /// </summary>
    public void AddScore() {

        BoatsDestroyed++;

        CurrentScore.text = BoatsDestroyed.ToString();
        

        // The check is >= so that extra kills after the win, for example delayed DieLater calls,
        // keep calling GameOverWin.
        if (BoatsDestroyed >= BoatsToDestroy) {
            GameOverWin();
        }
    }


    /// <summary>
    /// Updates the jump cooldown indicator.
    /// </summary>
        public void UpdateJumpCooldown(float progress) {
        // fillAmount is clamped to 0 through 1, so values past 1 just show a full bar.
        jumpCooldown.fillAmount = progress;
    }


    
    /// <summary>
    /// Updates the scream cooldown indicator.
    /// </summary>
    public void UpdateScreamCooldown(float progress) {
        screamCooldown.fillAmount = progress;
    }

}

/*
 * Runs one level scene: at start it resets player health, applies the chosen difficulty and clears
 * GameManager's win flags, and it tracks score with an animated counter. OnStateChange ends the
 * level once. A win makes the player untouchable, stops music and bombing, disables on-screen
 * buttons, and turns the score into a star rating that it saves. A loss waits a set time, shows
 * the lose screen and freezes time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SceneController : MonoBehaviour {

    public enum levelState
    {
        levelWon,
        levelFailed,
        levelIsPlaying
    }
    public LevelOfDifficultyContrller difficutController;
    public BombingController bombingController;

    public int score;
    public Image healthUI;
    private static SceneController instance = null;

    public levelState currentLevelState = levelState.levelIsPlaying;
    public Text scoreText;
    public Canvas WinCanvas;
    public Canvas LooseCanvas;
    public MyPlayerController _playerController;
    public GameObject player;
    public CameraEffectController cameraEffect;
    public float timeBeforeLevelFaild;
    public int totalItemsInScene;

	/// <summary>
	/// Setting Score also refreshes the score text and health bar.
	/// </summary>
	public int Score {
		get {
			return score;
		}
		set {
			score = value;
            UpdateUI();
		}
	}

    public static SceneController Instance
    {
        get
        {
            if (instance == null)
            {
                return new SceneController();
            }
            return instance;
        }
    }

    void Start () {
        onStartLevel();
	}

    public void onStartLevel()
    {
        // Restarts time, which LevelIsFailed leaves frozen at 0.
        Time.timeScale = 1f;
        
        _playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<MyPlayerController>();
        _playerController.Health = 100;
        scoreText.text = score.ToString();
        difficutController = GetComponent<LevelOfDifficultyContrller>();
        // The difficulty component must sit on this same object.
        difficutController.SetLevelOfDifficulty(GameManager.Instance.currentLevelOfDDifficult);
        GameManager.Instance.InvisibleForEnemy = false;
        GameManager.Instance.Undying = false;
    }
    void Awake()
    {
        // Unity's object truth test treats a destroyed instance as absent, so a new scene's
        // controller can register once the old one is gone.
        if (instance)
        {
            Destroy(this.gameObject);
        }
        else {
            instance = this;
        }
    }
    public void OnStateChange(levelState newState)
    {
        // A repeated state is ignored, so win handling and the fail coroutine run at most once per
        // change.
        if (newState == currentLevelState)
            return;

        switch (newState)
        {
            case levelState.levelIsPlaying:
                break;
            case levelState.levelWon:
                if (GameManager.Instance.AdIsWorking)
                {
                    advertController.ShowBanner();
                }
                GameManager.Instance.InvisibleForEnemy = true;
                GameManager.Instance.Undying = true;
                SoundManager.Instance.musicSource.Stop();
                bombingController.StopCoroutine("Bombing");
                GameObject[] buttons = GameObject.FindGameObjectsWithTag("Buttons");
                foreach (GameObject button in buttons)
                {
                    // Turning off raycasts on images tagged "Buttons" stops them from receiving
                    // clicks or touches.
                    button.GetComponent<Image>().raycastTarget = false;
                }
                // Example: a score of 14 out of 20 items gives 70 percent, which passes 33 and 66
                // but not 99, so 2 stars. Below 33 percent the result is 0.
                float persentOfLevel = ((float)score / (float)totalItemsInScene) * 100;
                int resultStars = 0;
                if (persentOfLevel >= 33)
                    resultStars = 1;
                if (persentOfLevel >= 66)
                    resultStars = 2;
                if (persentOfLevel >= 99)
                    resultStars = 3;
                SaveLoad.SavePercentOfLevel(GameManager.Instance.level, resultStars);
                SaveLoad.Save();
                GameObject.FindGameObjectWithTag("WinCanvas").GetComponent<WinCanvasController>().StartCoroutine("addScoreOneByOne");
                WinCanvas.enabled = true;
                break;
            case levelState.levelFailed:
                StartCoroutine("LevelIsFailed");
                break;
            default:
                break;
        }

        currentLevelState = newState;
    }
    

    public IEnumerator LevelIsFailed()
    {
        // WaitForSeconds uses scaled time, so it would stall while time is frozen.
        yield return new WaitForSeconds(timeBeforeLevelFaild);
        LooseCanvas.enabled = true;
        if (GameManager.Instance.AdIsWorking)
        {
            advertController.ShowBanner();
        }
        // Time is frozen after the canvas is shown; onStartLevel or the main menu restores it.
        Time.timeScale = 0f; 
    }


    public void LevelIsWon()
    {
        GameManager.Instance.LoadingNextLevel();
    }

    public void AddScore(int value)
    {
        StartCoroutine("addScoreOneByOne", value);
    }

    public void UpdateUI()
    {
        scoreText.text = Score.ToString();
        // Health from 0 to 100 maps to a fill from 0 to 1, e.g. 75 gives 0.75.
        healthUI.fillAmount = _playerController.Health * 0.01f;
    }
    
    IEnumerator addScoreOneByOne(int value)
    {
        // Adds one point per 0.01-second wait, so a value of 50 takes at least half a second. Each
        // step goes through the Score setter and redraws the UI.
        for (int i = 0; i < value; i++)
        {
            yield return new WaitForSeconds(0.01f);
            Score++;
        }
    }
}

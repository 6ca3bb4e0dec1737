/*
 * Runs the main menu: each button handler plays the menu click, then opens or hides a confirmation
 * canvas, loads a scene, or quits. A new game goes through an optional overwrite question, then
 * the difficulty picker, then clears saved progress and loads the story scene. Switching language
 * saves the choice and relabels the whole menu through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{

    public Canvas quitMenu;
    public Canvas newGameQuestion;
    public Canvas levelOfDifficultyCanvas;
    public Text textOfCurrentLevelDifficult;
    public Image mainLogo;
    public Sprite rusLogo;
    public Sprite engLogo;

    void Start()
    {
        // Time may still be frozen by a pause or a failed level when the menu loads, so it is
        // restored here.
        if (Time.timeScale != 1f)
            Time.timeScale = 1f;
        quitMenu = quitMenu.GetComponent<Canvas>();
        quitMenu.enabled = false;
        CheckLogo();
    }

    public void CheckLogo()
    {
        // engLanguage 0 shows the Russian logo, and anything else shows the English one.
        mainLogo.sprite = (GameManager.Instance.engLanguage == 0) ? rusLogo : engLogo;
    }

    public void OnNewGame(string level)
    {
        // Setting Play here also restores a frozen time scale before the scene loads.
        GameManager.Instance.OnStateChange(GameSates.Play);
        SaveLoad.ClearForNewGame();
        SceneManager.LoadScene(level);
    }

    public void SetLevelOfDifficulty(int level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // The button passes 0, 1 or 2, which is cast straight to easy, medium or hard.
        GameManager.Instance.currentLevelOfDDifficult = (GameManager.LevelsOfDifficulty)level;
        OnNewGame("story");
    }

    public void PressNewGame(string level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // The question appears only when progress exists both on disk and in memory. After
        // ClearForNewGame both are gone, so a fresh start goes directly to the difficulty picker.
        if (PlayerPrefs.HasKey("max_level") && GameManager.Instance.max_level > 0)
        {
            newGameQuestion.enabled = true;
        }
        else
        {
            ShowLevelOfDifficultyCanvas(levelOfDifficultyCanvas, textOfCurrentLevelDifficult);
        }
    }

    public void PressYesNewGame(string level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        newGameQuestion.enabled = false;
        ShowLevelOfDifficultyCanvas(levelOfDifficultyCanvas, textOfCurrentLevelDifficult);
    }

    public void ShowLevelOfDifficultyCanvas(Canvas difficultCanvas, Text diffText)
    {
        diffText.text = GameManager.Instance.SetTextForDifficultLevel();
        difficultCanvas.enabled = true;
    }

    public void PressNoNewGame()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        newGameQuestion.enabled = false;
    }

    public void PressContinue(string level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        GameManager.Instance.OnStateChange(GameSates.Play);
        SceneManager.LoadScene(level);
    }
    public void PressHelp()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("help");
    }

    public void PressExit()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        quitMenu.enabled = true;
    }

    public void PressYes()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        Application.Quit();
    }

    public void PressNo()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        quitMenu.enabled = false;
    }
	
	public void SwitchLanguage()
	{
		SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
		//switch languages in game manager
		GameManager.Instance.engLanguage = (GameManager.Instance.engLanguage == 0) ? 
        1 : 0;
		//save data about language
        SaveLoad.Save();
		//change logo
		mainLogo.sprite = (GameManager.Instance.engLanguage == 0) ? rusLogo : engLogo;
        // The tables must be refilled before SetTextForUI reads them, or the labels keep the old
        // language.
        GameManager.Instance.FillValueForLanguage();
        GameManager.Instance.SetTextForUI();
	}
}

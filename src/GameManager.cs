/*
 * Keeps one persistent object holding the game's session state: current and highest level, weapon
 * picks, difficulty, language choice, and two flags that the level controller sets on a win and
 * clears at level start. Awake registers the object and keeps it across scene loads. Start then
 * pulls saved values in through SaveLoad.Load and builds the UI string tables for the loaded
 * language. Menus and levels reach it through Instance: they call OnStateChange to pause or resume
 * time, LoadingNextLevel to advance and save, and FillValueForLanguage followed by SetTextForUI to
 * relabel every element tagged "UI".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{


    /// <summary>
    /// Set by Awake to the first GameManager that wakes; Instance reads it.
    /// </summary>
    private static GameManager instance = null;
    public enum LevelsOfDifficulty
    {
        easy, medium, hard
    }
    /// <summary>
    /// Stored in PlayerPrefs as its integer value (easy 0, medium 1, hard 2) and restored by
    /// SaveLoad.Load, which falls back to medium when nothing is saved.
    /// </summary>
    public LevelsOfDifficulty currentLevelOfDDifficult;
    /// <summary>
    /// OnStateChange compares against this and records the new value after acting, so a state is
    /// acted on only when it differs from the current one.
    /// </summary>
    public GameSates currentGameState = GameSates.Idle;
    public GameSates previousGameState = GameSates.Idle;
    /// <summary>
    /// Current level number; LoadingNextLevel raises it by one and SaveLoad persists it under
    /// currentLevel.
    /// </summary>
    public int level;
    /// <summary>
    /// Highest level reached; SaveLoad.Load defaults it to 1 and SaveLoad.ClearForNewGame sets it
    /// to 0.
    /// </summary>
    public int max_level;
    public int firstWeapon;
    public int secondWeapon;
    public int choosenWeapon;
    /// <summary>
    /// InvisibleForEnemy and Undying are both set true when a level is won, and both are cleared by
    /// SceneController.onStartLevel.
    /// </summary>
    public bool InvisibleForEnemy;
    public bool Undying;
    /// <summary>
    /// 0 selects Russian strings and the Russian logo, and any other value selects English;
    /// SwitchLanguage flips it between 0 and 1.
    /// </summary>
    public int engLanguage;
    public bool AdIsWorking;


    /// <summary>
    /// Despite the prefix, these two tables hold whichever language FillValueForLanguage last
    /// loaded; SetTextForUI reads button labels from the first and plain text from the second.
    /// </summary>
    public Dictionary<UIInfo.ButtonType, string> rusLanguageButton = new Dictionary<UIInfo.ButtonType, string>();
    public Dictionary<UIInfo.TextType, string> rusLanguageText = new Dictionary<UIInfo.TextType, string>();
    public AudioClip mainThemeClip;
    /// <summary>
    /// Frame rate handed to Application.targetFrameRate in Start.
    /// </summary>
    public int target;
    /// <summary>
    /// Holds the objects found by the last SetTextForUI call.
    /// </summary>
    public GameObject[] btns;

    public GameManager()
    {
    }

    /// <summary>
    /// Returns the object registered by Awake. When none is registered yet, each call constructs a
    /// separate new object that is not stored, so values written to it are not kept.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                return new GameManager();
            }
            return instance;
        }
    }
    // Use this for initialization
    void Start()
    {
        // vSync is turned off first because Unity ignores targetFrameRate while vSync is on.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = target;
        // Load writes saved values into this object's fields, including engLanguage, so it has to
        // run before FillValueForLanguage chooses the language.
        SaveLoad.Load();
        Instance.FillValueForLanguage();
    }

    void Awake()
    {
        // A second GameManager arriving with a later scene destroys its own object, which keeps
        // the first registration and its loaded state.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }

        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(this.gameObject);

    }

    // Update is called once per frame
    void Update()
    {
        OnStateChange(currentGameState);
    }

    public void OnStateChange(GameSates newState)
    {
        // Passing the current state again does nothing, so time is never frozen or resumed twice.
        if (newState == currentGameState)
            return;

        // Only Pause and Play change time; any other state is just recorded.
        switch (newState)
        {
            case GameSates.Pause:
                OnGamePause();
                break;
            case GameSates.Play:
                OnGamePlay();
                break;
        }

        currentGameState = newState;
    }


    void OnGamePause()
    {
        Time.timeScale = 0f;
    }

    void OnGamePlay()
    {
        // Resumes only a fully frozen clock and leaves any other time scale as it is.
        if (Time.timeScale == 0f)
            Time.timeScale = 1f;
    }

    public void LoadingNextLevel()
    {
        // A globally paused AudioListener is released before the next scene loads.
        if (AudioListener.pause)
        {
            AudioListener.pause = false;
        }
        // Order matters: SaveLevel marks the finished level under key "level" plus the old number,
        // then both counters rise and Save stores the new one. Example: finishing level 3 marks
        // level3, sets level to 4, writes currentLevel 4 and raises the saved max_level to 4 if it
        // was lower.
        SaveLoad.SaveLevel();
        max_level++;
        level++;
        SaveLoad.Save();
        // The same scene name is loaded for every level; the new level number is held in level.
        SceneManager.LoadScene("mission");
    }

    public void FillValueForLanguage()
    {
        // Both tables are emptied first because Dictionary.Add throws on a key that is already
        // present, which would happen on every refill after a language switch.
        rusLanguageButton.Clear();
        rusLanguageText.Clear();
        // 0 fills Russian strings and any other value fills English. Both branches add the same
        // keys, so SetTextForUI finds every key whichever language is active.
        if (engLanguage == 0){
            rusLanguageButton.Add(UIInfo.ButtonType.NewGame, "Новая игра");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInMainMenu, "Продолжить");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInScene, "Продолжить");
            rusLanguageButton.Add(UIInfo.ButtonType.Help, "Помощь");
            rusLanguageButton.Add(UIInfo.ButtonType.Levels, "Уровни");
            rusLanguageButton.Add(UIInfo.ButtonType.Level, "Уровень");
            rusLanguageButton.Add(UIInfo.ButtonType.Exit, "Выход");
            rusLanguageButton.Add(UIInfo.ButtonType.StartGame, "В путь!");
            rusLanguageButton.Add(UIInfo.ButtonType.Replay, "Переиграть");
            rusLanguageButton.Add(UIInfo.ButtonType.Music, "Музыка: ");
			// The language-switch label names the other language, the one a press switches to.
			rusLanguageButton.Add(UIInfo.ButtonType.SwitchLanguages, "to \"English\"");
            rusLanguageButton.Add(UIInfo.ButtonType.Easy, "Легко");
            rusLanguageButton.Add(UIInfo.ButtonType.Medium, "Нормально");
            rusLanguageButton.Add(UIInfo.ButtonType.Hard, "Трудно");
            rusLanguageButton.Add(UIInfo.ButtonType.ChangeLevelDifficult, "Сменить уровень сложности");

            rusLanguageText.Add(UIInfo.TextType.Loading, "Загрузка...");
            rusLanguageText.Add(UIInfo.TextType.StoryText, "Ааа, Махони, приветствую Вас, сэр! Готовы встряхнуться? Эти злобные клоны  не дают нам даже малейшей передышки. Мы искренне надеемся, что Вы поможете нам переломить ситуацию и перехватить стратегическую инициативу. Многие из наших ребят предупреждали этих научных батанов, что подобные эксперименты до добра не доведут! И вот теперь нам приходится расхлебывать эту кашу. Ну что же, сержант, Вам пора выдвигаться, задайте-ка как следует этим кровожадным выходцам из пробирки! Желаю удачи, сэр!");
            rusLanguageText.Add(UIInfo.TextType.EndText, "Поздравляем, сэр! \r\n\n  Задание выполнено полностью! Теперь можете передохнуть, сержант, благодаря Вам мы наступаем по всем фронтам!");
            rusLanguageText.Add(UIInfo.TextType.HelpForward, "Вперед");
            rusLanguageText.Add(UIInfo.TextType.HelpBack, "Назад");
            rusLanguageText.Add(UIInfo.TextType.HelpJump, "Прыжок");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack1, "Сменить оружие");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack2, "Стрелять");
            rusLanguageText.Add(UIInfo.TextType.HelpMenu, "Пауза/Меню/Вернуться в главное меню");
            rusLanguageText.Add(UIInfo.TextType.HelpWeapon, "Выбрать оружие");
            rusLanguageText.Add(UIInfo.TextType.LooseText, "Миссия провалена!");
            rusLanguageText.Add(UIInfo.TextType.WinText, "Миссия выполнена!");
            rusLanguageText.Add(UIInfo.TextType.Yes, "Да");
            rusLanguageText.Add(UIInfo.TextType.No, "Нет");
            rusLanguageText.Add(UIInfo.TextType.AreYouSure, "Вы уверены?");
            rusLanguageText.Add(UIInfo.TextType.QuestionAboutnewGame, "Игра начнется заново, Ваш прогресс будет удален. Вы уверены?");
            rusLanguageText.Add(UIInfo.TextType.RequestToAssess, "Если Вам понравилась игра, пожалуйста не забудьте оставить отзыв и поставить оценку на Google Play. Спасибо!");
            
        
        
        }
        else
        {
            rusLanguageButton.Add(UIInfo.ButtonType.NewGame, "New Game");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInMainMenu, "Continue");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInScene, "Continue");
            rusLanguageButton.Add(UIInfo.ButtonType.Help, "Help");
            rusLanguageButton.Add(UIInfo.ButtonType.Levels, "Levels");
            rusLanguageButton.Add(UIInfo.ButtonType.Level, "Level");
            rusLanguageButton.Add(UIInfo.ButtonType.Exit, "Exit");
            rusLanguageButton.Add(UIInfo.ButtonType.StartGame, "Set off!");
            rusLanguageButton.Add(UIInfo.ButtonType.Replay, "Replay");
            rusLanguageButton.Add(UIInfo.ButtonType.Music, "Music: ");
			rusLanguageButton.Add(UIInfo.ButtonType.SwitchLanguages, "на \"Русский\"");
			rusLanguageButton.Add(UIInfo.ButtonType.Easy, "Easy");
			rusLanguageButton.Add(UIInfo.ButtonType.Medium, "Medium");
			rusLanguageButton.Add(UIInfo.ButtonType.Hard, "Hard");
			rusLanguageButton.Add(UIInfo.ButtonType.ChangeLevelDifficult, "Change level of difficulty");
			
            
           
            rusLanguageText.Add(UIInfo.TextType.Loading, "Loading...");
            rusLanguageText.Add(UIInfo.TextType.StoryText, "Aah, Mahony, welcome you, sir! Ready to shake? These evil clones do not give us even the slightest respite. We sincerely hope that you will help us to turn the tide and seize the strategic initiative. Many of our guys warned those scientific retards that such experiments will not lead to good things! And now we have to clean this mess. Well, sergeant, it's time for you to go now. Show those bloodthirsty fellas who they have decided to mess with! Good luck, sir!");
            rusLanguageText.Add(UIInfo.TextType.EndText, "Congratulations, sir!   \r\n\n The mission is complete! Now you can take some rest, sergeant. Thanks to you we are attacking on all fronts!.");
            rusLanguageText.Add(UIInfo.TextType.HelpForward, "Forward");
            rusLanguageText.Add(UIInfo.TextType.HelpBack, "Backward");
            rusLanguageText.Add(UIInfo.TextType.HelpJump, "Jump");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack1, "Change weapon");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack2, "Fire");
            rusLanguageText.Add(UIInfo.TextType.HelpMenu, "Pause/Menu/Back to main menu");
            rusLanguageText.Add(UIInfo.TextType.LooseText, "Mission failed!");
            rusLanguageText.Add(UIInfo.TextType.WinText, "Mission complete!");
            rusLanguageText.Add(UIInfo.TextType.HelpWeapon, "Choose weapon");
            rusLanguageText.Add(UIInfo.TextType.Yes, "Yes");
            rusLanguageText.Add(UIInfo.TextType.No, "No");
            rusLanguageText.Add(UIInfo.TextType.AreYouSure, "Are you sure?");
            rusLanguageText.Add(UIInfo.TextType.QuestionAboutnewGame, "Are you really want to start the new game, your progress will be deleted?");
            rusLanguageText.Add(UIInfo.TextType.RequestToAssess, "If you enjoyed this game, please don't forget to leave feedback and assess  the game on Google Play. Thank you!");
        }

    }

    public void SetTextForUI()
    {
        // Only active objects tagged "UI" are found, and each must carry a UIInfo component.
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("UI");
        btns = buttons;
        foreach (GameObject btn in buttons)
        {
            UIInfo mytype = btn.GetComponent<UIInfo>();

            // Run this after FillValueForLanguage: the dictionary indexers throw
            // KeyNotFoundException for any type missing from the current table.
            switch (mytype.uitype)
            {
                case UIInfo.UItype.button:
                    // Level buttons get the word plus the number from their levelButton component,
                    // e.g. "Level 5" in English.
                    if (mytype.buttonType == UIInfo.ButtonType.Level)
                    {
                        btn.GetComponentInChildren<Text>().text = rusLanguageButton[mytype.buttonType] + " " + btn.GetComponent<levelButton>().level.ToString();
                    }
                    else
                    {
                        btn.GetComponentInChildren<Text>().text = rusLanguageButton[mytype.buttonType];
                    }
                    break;
                case UIInfo.UItype.text:
                    // Text elements use the Text component on the object itself, while buttons use
                    // the one on a child.
                    btn.GetComponent<Text>().text = rusLanguageText[mytype.textType];
                    break;
                default:
                    break;
            }
        }
        
    }

    /// <summary>
    /// Builds the current-difficulty caption for the difficulty picker in the active language.
    /// </summary>
    public string SetTextForDifficultLevel()
    {
        if (engLanguage == 0){
            switch (currentLevelOfDDifficult)
            {
                case LevelsOfDifficulty.easy:
                    return "Текущий уровень: Легко";
                case LevelsOfDifficulty.medium:
                    return "Текущий уровень: Нормально";
                case LevelsOfDifficulty.hard:
                    return "Текущий уровень: Трудно";
            }
        }
        else
        {
            switch (currentLevelOfDDifficult)
            {
                case LevelsOfDifficulty.easy:
                    return  "Current level: Easy";
                case LevelsOfDifficulty.medium:
                    return  "Current level: Medium";
                case LevelsOfDifficulty.hard:
                    return  "Current level: Hard";
            }
        }
        // Reached only when the difficulty holds a value outside the three names, for example an
        // out-of-range integer read back from PlayerPrefs.
        return string.Empty;

    }
}

/*
 * Drives the main menu and the scenes it leads to: boot defaults, saved settings, new game,
 * continue, help, exit, language, level select, loading, story, mission, end screens and ads. Each
 * nested class overrides Prepare to write PlayerPrefs. GameTest calls Prepare before
 * Commands.Start, so the game boots with that saved state. Tests click buttons by name, wait for
 * scene changes, and read labels, sprites, saved keys and the ad lines printed to the captured
 * console.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static GameManager Game { get { return GameManager.Instance; } }

    [Fact]
    public void J1_Boot_loads_defaults_labels_music_and_keeps_one_set_of_managers()
    {
        Assert.Equal(1, Game.level);
        Assert.Equal(GameManager.LevelsOfDifficulty.medium, Game.currentLevelOfDDifficult);
        Assert.Equal((1, 3), (Game.firstWeapon, Game.secondWeapon));
        Assert.True(SoundManager.Instance.MusicOn);
        Assert.Equal("Новая игра", Label("NewGame"));
        Assert.Equal("logo_rus", Find<Image>("Logo").sprite.name);
        Assert.Equal("main_theme", SoundManager.Instance.musicSource.clip.name);
        Assert.True(SoundManager.Instance.musicSource.isPlaying);

        GameManager first = Game;
        Click("Help");
        Wait(0.1f);
        Click("Back");
        Wait(0.1f);
        Assert.Equal("MainMenu", Engine.SceneName);
        // Returning to MainMenu keeps the first GameManager, and exactly one object of each
        // manager name exists.
        Assert.Same(first, Game);
        foreach (string manager in new[] { "GameManager", "SoundManager", "ResourcesController" })
            Assert.Single(Engine.Objects, o => o.name == manager);
    }

    public class SavedSettings : GameTest
    {
        /// <summary>
        /// Saved before boot: English, music off and difficulty 2, which boots as hard.
        /// </summary>
        protected override void Prepare()
        {
            PlayerPrefs.SetInt("engLanguage", 1);
            PlayerPrefs.SetInt("MusicOn", 0);
            PlayerPrefs.SetInt("difficultLevel", 2);
        }

        [Fact]
        public void J1_Boot_applies_saved_language_difficulty_and_silence()
        {
            Assert.Equal("New Game", Label("NewGame"));
            Assert.Equal("logo_eng", Find<Image>("Logo").sprite.name);
            Assert.Equal(GameManager.LevelsOfDifficulty.hard, Game.currentLevelOfDDifficult);
            Assert.False(SoundManager.Instance.musicSource.isPlaying);
        }
    }

    [Fact]
    public void J2_NewGame_without_progress_goes_straight_to_difficulty()
    {
        Click("NewGame");
        // With no saved progress the confirmation question is skipped, and the difficulty choice
        // opens with Normal as the current level.
        Assert.False(Find<Canvas>("NewGameQuestion").enabled);
        Assert.True(Find<Canvas>("LevelOfDifficulty").enabled);
        Assert.Equal("Текущий уровень: Нормально", Find<Text>("CurrentLevel").text);
    }

    public class WithProgress : GameTest
    {
        protected override void Prepare()
        {
            PlayerPrefs.SetInt("max_level", 3);
            PlayerPrefs.SetInt("currentLevel", 3);
            PlayerPrefs.SetInt("level_persent_1", 2);
            PlayerPrefs.SetInt("level_persent_12", 3);
        }

        [Fact]
        public void J2_NewGame_asks_first_then_clears_all_progress_and_starts_the_story()
        {
            Click("NewGame");
            Assert.True(Find<Canvas>("NewGameQuestion").enabled);
            Click("NoNewGame");
            Assert.False(Find<Canvas>("NewGameQuestion").enabled);
            // Declining closes the question without opening the difficulty panel, so no Hard
            // button can be found.
            Assert.False(GameHost.Commands.Click("Hard"));

            Click("NewGame");
            Click("YesNewGame");
            Assert.False(Find<Canvas>("NewGameQuestion").enabled);
            Click("Hard");
            Wait(0.1f);
            Assert.Equal("story", Engine.SceneName);
            Assert.Equal(GameManager.LevelsOfDifficulty.hard, Game.currentLevelOfDDifficult);
            // Agreeing deletes every listed key before the story starts.
            foreach (string key in new[] { "max_level", "currentLevel", "level_persent_1", "level_persent_12" })
                Assert.False(PlayerPrefs.HasKey(key), key);
        }
    }

    [Fact]
    public void J3_Continue_help_and_exit()
    {
        Click("Continue");
        Wait(0.1f);
        Assert.Equal("levels", Engine.SceneName);
        Click("Back");
        Wait(0.1f);
        Click("Help");
        Wait(0.1f);
        Assert.Equal("help", Engine.SceneName);
        Click("Back");
        Wait(0.1f);

        Click("Exit");
        Assert.True(Find<Canvas>("QuitMenu").enabled);
        Click("NoQuit");
        Assert.False(Find<Canvas>("QuitMenu").enabled);
        Assert.False(Engine.QuitRequested);
        Click("Exit");
        Click("YesQuit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void J4_Language_switches_saves_and_relabels_everything()
    {
        Click("Levels");
        Wait(0.1f);
        Assert.Equal("Уровень 3", Label("Level3"));
        Click("Back");
        Wait(0.1f);

        // Each Language click flips engLanguage between 0 and 1, saves it, and relabels the menu,
        // the logo and later scenes' buttons.
        Click("Language");
        Assert.Equal(1, PlayerPrefs.GetInt("engLanguage"));
        Assert.Equal("logo_eng", Find<Image>("Logo").sprite.name);
        Assert.Equal("Help", Label("Help"));
        Click("Levels");
        Wait(0.1f);
        Assert.Equal("Level 3", Label("Level3"));
        Click("Back");
        Wait(0.1f);
        Click("Language");
        Assert.Equal(0, PlayerPrefs.GetInt("engLanguage"));
        Assert.Equal("Помощь", Label("Help"));
    }

    public class LevelSelect : GameTest
    {
        protected override void Prepare()
        {
            // With max_level 2, levels 1 to 3 are open, one past the highest reached; level 1 has
            // three stars and level 2 has one.
            PlayerPrefs.SetInt("max_level", 2);
            PlayerPrefs.SetInt("level_persent_1", 3);
            PlayerPrefs.SetInt("level_persent_2", 1);
        }

        [Fact]
        public void J5_Levels_open_up_to_the_next_one_show_stars_and_start_only_when_open()
        {
            Click("Levels");
            Wait(0.1f);
            Assert.Contains("ad: interstitial shown", Output.ToString());
            levelController levels = Find<levelController>("Levels");
            for (int n = 1; n <= 4; n++)
            {
                GameObject button = Find("Level" + n);
                Assert.Equal(n <= 3, button.GetComponent<Button>().enabled);
                // An open level's button is enabled and its Padlock image hidden; level 4 has both
                // the other way round.
                Assert.Equal(n <= 3, !button.transform.GetComponentsInChildren<Image>().First(i => i.CompareTag("Padlock")).enabled);
            }
            Color on = levels.enableColor;
            Assert.All(levels.levelButtons[0].images, i => Assert.Equal(on, i.color));
            // Level 2's single star lights only its first image in the enable color.
            Assert.Equal(new[] { true, false, false }, levels.levelButtons[1].images.Select(i => i.color == on));

            // Starting the locked level 4 from code leaves the scene on levels; clicking the open
            // level 3 sets the level and goes to loading.
            levels.StartLevel(4);
            Wait(0.02f);
            Assert.Equal("levels", Engine.SceneName);
            Click("Level3");
            Wait(0.02f);
            Assert.Equal(3, Game.level);
            Assert.Equal("loading", Engine.SceneName);
        }
    }

    [Fact]
    public void J6_Loading_labels_then_loads_the_level_after_a_second()
    {
        Click("Levels");
        Wait(0.1f);
        Click("Level1");
        Wait(0.02f);
        Assert.Equal("Загрузка...", Find<Text>("LoadingText").text);
        // At 0.92 s the loading scene is still shown, and by 1.12 s level 1 has loaded.
        Wait(0.9f);
        Assert.Equal("loading", Engine.SceneName);
        Wait(0.2f);
        Assert.Equal("1", Engine.SceneName);
    }

    [Fact]
    public void J7_Story_help_mission_and_end_screens_show_their_texts_and_go_on()
    {
        Click("Help");
        Wait(0.1f);
        // The help text comes from the Russian table because the game boots in Russian.
        Assert.Equal(Game.rusLanguageText[UIInfo.TextType.HelpJump], Find<Text>("HelpJump").text);
        Click("Back");
        Wait(0.1f);
        // Switching to English before the new game makes the story open in English.
        Click("Language");
        Click("NewGame");
        Click("YesNewGame");
        Click("Easy");
        Wait(0.1f);
        Assert.StartsWith("Aah, Mahony", Find<Text>("StoryText").text);
        Click("StartGame");
        Wait(0.1f);
        Assert.Equal("levels", Engine.SceneName);

        // Mission and endscene are loaded directly, since reaching them by play would take a full
        // level.
        UnityEngine.SceneManagement.SceneManager.LoadScene("mission");
        Wait(0.1f);
        Assert.Equal("Mission complete!", Find<Text>("WinText").text);
        Assert.Equal("Set off!", Label("StartGame"));
        Click("StartGame");
        Wait(0.02f);
        Assert.Equal("loading", Engine.SceneName);

        UnityEngine.SceneManagement.SceneManager.LoadScene("endscene");
        Wait(0.1f);
        Assert.StartsWith("Congratulations, sir!", Find<Text>("EndText").text);
        Click("Exit");
        Wait(0.1f);
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void J36_Ads_start_with_interstitial_and_banner_and_back_key_shows_ad_then_quits()
    {
        // At boot both ad types are loaded, and the banner is hidden on the main menu.
        Assert.True(Appodeal.isLoaded(Appodeal.INTERSTITIAL) && Appodeal.isLoaded(Appodeal.BANNER));
        Assert.Contains("ad: banner hidden", Output.ToString());
        // The first Escape shows an ad instead of quitting; the second requests the quit.
        Engine.PressKey(KeyCode.Escape);
        Wait(0.02f);
        Assert.Contains("ad: back ad shown", Output.ToString());
        Assert.False(Engine.QuitRequested);
        Engine.PressKey(KeyCode.Escape);
        Wait(0.02f);
        Assert.True(Engine.QuitRequested);
    }
}

/*
 * Stores and restores GameManager's progress and settings in PlayerPrefs under fixed string keys.
 * Save and Load move the level, highest level, language, difficulty and weapon choices between
 * those keys and GameManager, and hand music settings to SoundManager. Other helpers keep a
 * per-level star result and per-level completion marks, and wipe progress for a new game. Every
 * method reads or writes GameManager.Instance, so it needs the registered GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class SaveLoad : MonoBehaviour
{

    public static void Save()
    {
        PlayerPrefs.SetInt("currentLevel", GameManager.Instance.level);

        // The stored max_level only ever rises: with 5 stored and level 3 it stays 5, and with
        // level 6 it becomes 6.
        if (PlayerPrefs.HasKey("max_level"))
        {
            if (PlayerPrefs.GetInt("max_level") < GameManager.Instance.level)
            {
                PlayerPrefs.SetInt("max_level", GameManager.Instance.level);
            }
        }
        else
        {
            PlayerPrefs.SetInt("max_level", GameManager.Instance.level);
        }

        SoundManager.Instance.SaveSettings();

        PlayerPrefs.SetInt("engLanguage", GameManager.Instance.engLanguage);
        // Difficulty is stored as its enum integer.
        PlayerPrefs.SetInt("difficultLevel", (int)GameManager.Instance.currentLevelOfDDifficult);
        PlayerPrefs.SetInt("firstWeapon", GameManager.Instance.firstWeapon);
        PlayerPrefs.SetInt("secondWeapon", GameManager.Instance.secondWeapon);
        PlayerPrefs.SetInt("choosenWeapon", GameManager.Instance.choosenWeapon);
    }

    public static void Load()
    {

        // Each missing key falls back to a default: both levels 1, Russian, first weapon 1, second
        // weapon 3, chosen weapon 0, medium difficulty.
        if (PlayerPrefs.HasKey("max_level"))
            GameManager.Instance.max_level = PlayerPrefs.GetInt("max_level");
        else
            GameManager.Instance.max_level = 1;

        if (PlayerPrefs.HasKey("currentLevel"))
            GameManager.Instance.level = PlayerPrefs.GetInt("currentLevel");
        else
            GameManager.Instance.level = 1;

        if (PlayerPrefs.HasKey("engLanguage"))
            GameManager.Instance.engLanguage = PlayerPrefs.GetInt("engLanguage");
        else
            GameManager.Instance.engLanguage = 0;

        if (PlayerPrefs.HasKey("firstWeapon"))
            GameManager.Instance.firstWeapon = PlayerPrefs.GetInt("firstWeapon");
        else
            GameManager.Instance.firstWeapon = 1;

        if (PlayerPrefs.HasKey("secondWeapon"))
            GameManager.Instance.secondWeapon = PlayerPrefs.GetInt("secondWeapon");
        else
            GameManager.Instance.secondWeapon = 3;

        if (PlayerPrefs.HasKey("choosenWeapon"))
            GameManager.Instance.choosenWeapon = PlayerPrefs.GetInt("choosenWeapon");
        else
            GameManager.Instance.choosenWeapon = 0;
        
        if (PlayerPrefs.HasKey("difficultLevel"))
            GameManager.Instance.currentLevelOfDDifficult = (GameManager.LevelsOfDifficulty)PlayerPrefs.GetInt("difficultLevel");
        else
            GameManager.Instance.currentLevelOfDDifficult = GameManager.LevelsOfDifficulty.medium;

        SoundManager.Instance.LoadSettings();
        SoundManager.Instance.CheckSoundSettings();
    }

    public static void ClearForNewGame()
    {
        // Star keys are removed for every level, 1 to 12.
        for (int i = 1; i <= 12; i++)
		{
			if(PlayerPrefs.HasKey("level_persent_" + i.ToString()))
			{
				PlayerPrefs.DeleteKey("level_persent_" + i.ToString());
			}
		}
        PlayerPrefs.DeleteKey("max_level");
        // Memory and disk are both reset, so MainMenuController's progress check finds none
        // afterwards.
        GameManager.Instance.max_level = 0;
        PlayerPrefs.DeleteKey("currentLevel");
        GameManager.Instance.level = 0;
    }


    public static void GetMaxLevel()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent.
        GameManager.Instance.max_level = PlayerPrefs.GetInt("max_level");
    }

    /// <summary>
    /// SceneController passes a star count from 0 to 3 here, not a percentage.
    /// </summary>
    public static void SavePercentOfLevel(int level, int percent)
    {
        PlayerPrefs.SetInt("level_persent_" + level.ToString(), percent);
    }

    public static int LoadPercentOfLevel(int level)
    {
        // A level with no stored result reads as 0.
        if (PlayerPrefs.HasKey("level_persent_" + level.ToString()))
            return PlayerPrefs.GetInt("level_persent_" + level.ToString());
        else
            return 0;
    }
    public static void SaveLevel()
    {
        // Marks the level number held at the time of the call, e.g. key level3 for level 3;
        // LoadingNextLevel calls this before raising the number.
        PlayerPrefs.SetInt("level" + GameManager.Instance.level, 1);
    }

    public static void DeleLevel()
    {
        // Removes the marks for levels 1 to 10 only.
        for (int i = 0; i < 10; i++)
        {
            if (PlayerPrefs.HasKey("level" + (i + 1)))
            {
                PlayerPrefs.DeleteKey("level" + (i + 1));
            }
        }

    }
}

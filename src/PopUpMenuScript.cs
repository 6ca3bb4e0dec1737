using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// Обеспечивает работу кнопок внутриигрового меню - Continue, Music, Exit.
// Пауза игры при вызове меню происходит за счет изменения временной шкалы.
public class PopUpMenuScript : MonoBehaviour
{
    public Button btn_replay;
    public Button btn_contiue;
    public Button btn_exit;
    public Button btn_music;

    public Canvas popUpMenu;

    void Start()
    {
        btn_replay = btn_replay.GetComponent<Button>();
        btn_contiue = btn_contiue.GetComponent<Button>();
        btn_exit = btn_exit.GetComponent<Button>();
        popUpMenu = popUpMenu.GetComponent<Canvas>();
        popUpMenu.enabled = false;

        CheckMusicButton();
    }

    // Вызов меню во время игры, пауза игры
    public void setPause()
    {
        // A time scale of zero stops physics steps, FixedUpdate and any WaitForSeconds coroutine.
        // Update keeps running, so the menu stays responsive.
        Time.timeScale = 0;
        popUpMenu.enabled = true;
        // Refreshed on every open, because the music setting may have changed since Start.
        CheckMusicButton();
    }

    // Продолжить игру
    public void setContinue()
    {
        Time.timeScale = 1;
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        popUpMenu.enabled = false;
    }

    // Выход из игры и выхов главного меню
    public void setExit()
    {
        // Time.timeScale carries over into the next scene. Resetting it first keeps the loaded
        // scene from starting frozen.
        Time.timeScale = 1;
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("MainMenu");
    }

    // Начать уровень заново
    public void setReplay()
    {
        // Reset before loading so the restarted level does not open paused.
        Time.timeScale = 1;
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene(GameManager.Instance.level.ToString());
    }

    // Включение и выключение игровой музыки - работа кнопки music
    public void MusicOn()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // The new value is applied, then saved, then shown, in that order, so the label always
        // matches the stored setting.
        SoundManager.Instance.MusicOn = !SoundManager.Instance.MusicOn;
        SoundManager.Instance.CheckSoundSettings();
        SaveLoad.Save();
        CheckMusicButton();
    }

    // Обновление состояния кнопки в зависимости от состояния музыки
    void CheckMusicButton()
    {
        if (SoundManager.Instance.MusicOn)
        {
            // The label is the localized prefix plus ON or OFF. It needs a Text child and a Music
            // entry in the dictionary.
            btn_music.GetComponentInChildren<Text>().text = GameManager.Instance.rusLanguageButton[UIInfo.ButtonType.Music] + "ON";
        }
        else
        {
            btn_music.GetComponentInChildren<Text>().text = GameManager.Instance.rusLanguageButton[UIInfo.ButtonType.Music] + "OFF";
        }
    }
}

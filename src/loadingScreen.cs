using UnityEngine;
using UnityEngine.SceneManagement;

// Подготовка загрузочного окна
public class loadingScreen : MonoBehaviour
{
	void Awake () 
	{
        GameManager.Instance.SetTextForUI();

        // Если пауза - запускаем игру
        if (Time.timeScale != 1)
            Time.timeScale = 1;

        // Invoked by name after 1 s, so renaming loadNextlevel breaks the call.
        Invoke("loadNextlevel", 1);
	}

    public void loadNextlevel()
    {
        // Стандартный метод загрузки уровня
        SceneManager.LoadScene(GameManager.Instance.level.ToString());
    }
}

/*
 * Button handlers for the menus. Two of them open or close the difficulty panel, which each call
 * looks up by tag, and refresh its label from GameManager. The others play a click sound and load
 * the exit, replay or next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasMenuController : MonoBehaviour {

	public void ChangeLevelOfDifficucl() {
		Canvas my_canvas = GameObject.FindGameObjectWithTag("DifficultLevel").GetComponent<Canvas>();
        Text text = GameObject.FindGameObjectWithTag("DifficultLevelText").GetComponent<Text>();
            
		my_canvas.enabled = true;
		text.text = GameManager.Instance.SetTextForDifficultLevel();
	}

    public void SetDifficultLevel(int level) {
        // The button's int is cast straight to the enum, so it must equal a defined
        // LevelsOfDifficulty value.
        GameManager.Instance.currentLevelOfDDifficult = (GameManager.LevelsOfDifficulty)level;

        Canvas my_canvas = GameObject.FindGameObjectWithTag("DifficultLevel").GetComponent<Canvas>();
        Text text = GameObject.FindGameObjectWithTag("DifficultLevelText").GetComponent<Text>();
      
        my_canvas.enabled = false;
        text.text = GameManager.Instance.SetTextForDifficultLevel();
    }

	public void setExit() {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("levels");
        
	}

	public void setReplay() {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("loading");
    }

	public void setNextLevel() {
		SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
		// The level is raised before the check, so after level 12 the counter reaches 13 and the
		// end scene loads. Lower levels go through the loading scene.
		GameManager.Instance.level++;
		if (GameManager.Instance.level <= 12)
			SceneManager.LoadScene("loading");
		else {
			SceneManager.LoadScene("endscene");
		}
	}
}

/*
 * Plays the menu click sound, then loads the scene named by its argument.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuSceneController : MonoBehaviour {

	public void LoadScene(string level) {
		SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
		SceneManager.LoadScene(level);
	}
}

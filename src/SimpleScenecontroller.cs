/*
 * Runs once per scene on start. It refreshes UI text, hides the banner while ads are active, and
 * assigns the music clip chosen by the scene type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SimpleScenecontroller : MonoBehaviour
{
	public enum SceneType { menu, game, loading };
	public SceneType sceneType = SceneType.game;
	// Use this for initialization
	void Start () 
	{
        GameManager.Instance.SetTextForUI();
        if(GameManager.Instance.AdIsWorking)
        {
            advertController.HideBanner();
        }
		SetMusic ();
	}

	void SetMusic()
	{
		AudioClip mus = null;
		switch (sceneType) 
		{
			case SceneType.menu:
			mus = GameManager.Instance.mainThemeClip;
			SoundManager.Instance.musicSource.clip = mus;
			break;
		case SceneType.game:
			mus = ResourcesController._Instance.music_1;
			SoundManager.Instance.musicSource.clip = mus;
			break;
		// The loading type lands here and gets the main theme, the same clip as the menu.
		default:
				mus = GameManager.Instance.mainThemeClip;
				SoundManager.Instance.musicSource.clip = mus;
			break;
		}

		// When music is already playing and switched on, the sound settings are left alone.
		// Otherwise CheckSoundSettings runs.
		if (SoundManager.Instance.musicSource.clip == mus && SoundManager.Instance.musicSource.isPlaying && SoundManager.Instance.MusicOn) 
		{
			return;
		}
		SoundManager.Instance.CheckSoundSettings ();
	}
}

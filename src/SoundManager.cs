/*
 * Keeps one persistent holder of the game's audio sources and the music on/off setting. It saves
 * that setting to PlayerPrefs as 1 or 0, loads it back, and applies it by starting or stopping
 * musicSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    private static SoundManager instance = null;
    public AudioSource efxSource;
    public AudioSource musicSource;
    public AudioSource effectSource;
    public AudioClip menuSound;
    private bool musicOn;


    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                return new SoundManager();
            }
            return instance;
        }
    }

    public bool MusicOn{
        get{
            return musicOn;
        }
        set{
            musicOn = value;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }
   
    public void PlaySingle(AudioClip clip)
    {
        // Replacing the clip cuts off whatever the source was playing, whereas PlayOneShot below
        // layers sounds instead.
        efxSource.clip = clip;
        efxSource.Play();
    }
    
    public void PlayOneShot(AudioClip clip)
    {
        efxSource.PlayOneShot(clip);
    }

    public void PlayFailedLevel()
    {
    }

    public void SaveSettings()
    {
        PlayerPrefs.SetInt("MusicOn", MusicOn?1:0);
    }

    public void LoadSettings()
    {
        // A missing key counts as music on, so the first launch plays music.
        if (PlayerPrefs.HasKey("MusicOn"))
        {
            int getSettings = PlayerPrefs.GetInt("MusicOn");
            if (getSettings == 1)
            {
                MusicOn = true;
            }
            else
            {
                MusicOn = false;
            }
        }
        else
        {
            MusicOn = true;
        }

        CheckSoundSettings();
    }

    public void CheckSoundSettings()
    {
        // Play restarts the music source from the start of its clip each time this runs while
        // music is on.
        if (MusicOn)
        {
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }

}

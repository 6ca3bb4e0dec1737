using UnityEngine;

public class CharacterSoundManager : MonoBehaviour {
    public AudioSource CharacterSource;

    /// <summary>
    /// Takes the AudioSource on the same object; it must exist before any Play call.
    /// </summary>
    void Awake()
    {
        CharacterSource = GetComponent<AudioSource>();
    }

    //Used to play single sound clips.
    public void PlaySingle(AudioClip clip)
    {
        //Set the clip of our CharacterSource audio source to the clip passed in as a parameter.
        CharacterSource.loop = false;
        CharacterSource.clip = clip;

        //Play the clip.
        CharacterSource.Play();
    }

    //Used to play single sound clips.
    public void PlaySingle(AudioClip clip, float volume)
    {
        CharacterSource.volume = volume;
        //Set the clip of our CharacterSource audio source to the clip passed in as a parameter.
        CharacterSource.loop = false;
        CharacterSource.clip = clip;

        //Play the clip.
        CharacterSource.Play();
    }

    public void Stop()
    {
        CharacterSource.Stop();
    }

    //Used to play looping sound clips.
    public void PlayLoop(AudioClip clip)
    {

        if(!CharacterSource.isPlaying)
        {
            //Set the clip of our CharacterSource audio source to the clip passed in as a parameter.
            CharacterSource.loop = true;
            CharacterSource.clip = clip;

            //Play the clip.
            CharacterSource.Play();
        }

    }

    //Used to play looping sound clips.
    public void PlayLoop(AudioClip clip, float volume)
    {

        if (!CharacterSource.isPlaying)
        {
            CharacterSource.volume = volume;
            //Set the clip of our CharacterSource audio source to the clip passed in as a parameter.
            CharacterSource.loop = true;
            CharacterSource.clip = clip;

            //Play the clip.
            CharacterSource.Play();
        }

    }
}

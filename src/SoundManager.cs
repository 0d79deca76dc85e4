using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource musicSource;
    public AudioSource soundSource;

    void Awake()
    {
        instance = this;
    }

    //! Sets the music; it plays only while the saved music setting is on
    public void PlayMusic(AudioClip clip, bool loop)
    {
        musicSource.Stop();
        musicSource.clip = clip;
        musicSource.loop = loop;
        CheckIfMusicIsPlaying();
    }

    public void PlaySound(AudioClip clip)
    {
        if (PlayerDataManager.instance.GetSoundEnabledSetting())
        {
            soundSource.clip = clip;
            soundSource.Play();
        }
    }

    //! Starts or stops the music to follow the saved music setting
    public void CheckIfMusicIsPlaying()
    {
        bool musicOn = PlayerDataManager.instance.GetMusicEnabledSetting();
        if (musicOn && !musicSource.isPlaying && musicSource.clip != null)
            musicSource.Play();
        else if (!musicOn && musicSource.isPlaying)
            musicSource.Stop();
    }
}

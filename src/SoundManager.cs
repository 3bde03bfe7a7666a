using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game's sounds and music through two AudioSources on an object kept across scenes.
/// Sounds are skipped while isQuiet is set; isQuiet starts from the saved sound setting. Music is
/// one track at a time: home or level music, the first one a scene asks for.
/// </summary>
public static class SoundManager
{
    public static bool isQuiet = CPlayerPrefs.GetBool("is_quiet_sound", false);

    private static AudioSource soundSource;
    private static AudioSource musicSource;
    private static AudioClip homeMusic;
    private static AudioClip levelMusic;
    private static string musicScene;

    public static void ClickSound()
    {
        PlaySound("Sounds/click");
    }

    public static void RightSound()
    {
        PlaySound("Sounds/right");
    }

    public static void WrongSound()
    {
        PlaySound("Sounds/wrong");
    }

    public static void HintSound()
    {
        PlaySound("Sounds/hint");
    }

    public static void WinSound()
    {
        PlaySound("Sounds/win");
    }

    public static void CountDownSound()
    {
        PlaySound("Sounds/countdown");
    }

    public static void PlayHomeMusic()
    {
        if (homeMusic == null)
        {
            homeMusic = Resources.Load<AudioClip>("Sounds/home_music");
        }
        PlayMusic(homeMusic);
    }

    public static void StopHomeMusic()
    {
        StopMusic(homeMusic);
    }

    public static void PlayLevelMusic()
    {
        if (levelMusic == null)
        {
            levelMusic = Resources.Load<AudioClip>("Sounds/level_music");
        }
        PlayMusic(levelMusic);
    }

    public static void StopLevelMusic()
    {
        StopMusic(levelMusic);
    }

    private static void PlaySound(string path)
    {
        if (isQuiet)
        {
            return;
        }
        Setup();
        soundSource.PlayOneShot(Resources.Load<AudioClip>(path));
    }

    /// <summary>
    /// A track that is already playing goes on, and so does any track started in the same scene
    /// (the settings dialog asks for both tracks); a new scene's track takes the place of another.
    /// </summary>
    private static void PlayMusic(AudioClip clip)
    {
        Setup();
        string scene = SceneManager.GetActiveScene().name;
        if (musicSource.isPlaying && (musicSource.clip == clip || musicScene == scene))
        {
            return;
        }
        musicScene = scene;
        musicSource.clip = clip;
        musicSource.Play();
    }

    private static void StopMusic(AudioClip clip)
    {
        if (musicSource != null && musicSource.clip == clip)
        {
            musicSource.Stop();
        }
    }

    private static void Setup()
    {
        if (soundSource != null)
        {
            return;
        }
        GameObject go = new GameObject("SoundManager");
        Object.DontDestroyOnLoad(go);
        soundSource = go.AddComponent<AudioSource>();
        musicSource = go.AddComponent<AudioSource>();
        musicSource.loop = true;
    }
}

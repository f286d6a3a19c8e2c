/*
 * Keeps one scene-wide instance and its AudioSource in static fields, so any script can play clips
 * through them. The music and sound switches are stored in PlayerPrefs as 1 or 0. Awake must run
 * before either static Play method, since both use _audio without a check. Each switch flips its
 * flag and writes it back at once, but only the sound switch also changes the source's mute state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioClipManager : MonoBehaviour
{
    public static AudioClipManager Instance;
    public static AudioSource _audio;

    public AudioClip[] attackClips;

    public AudioClip goClip;

    public AudioClip downClip;
    public AudioClip hallBackGroundClip;
    public AudioClip gameBackGroundClip;
    public AudioClip clickClip;
    public AudioClip startPageClip;
    public AudioClip battleBeginClip;
    public AudioClip segmentChange;
    public AudioClip battleEnd;
    public AudioClip heroSelectClip;
    public AudioClip getHeroClip;

    //  背景音乐
    [HideInInspector]
    public bool musicSwitch;
    //  音效
    [HideInInspector]
    public bool soundSwitch;

    private void Awake()
    {
        Instance = this;
        _audio = GetComponent<AudioSource>();
        // A missing key reads as 0, so both switches start false on a first launch.
        musicSwitch = 1 == PlayerPrefs.GetInt("MusicSwitch");
        soundSwitch = 1 == PlayerPrefs.GetInt("SoundSwitch");
        _audio.mute = soundSwitch;
    }
    /// <summary>
    /// 音乐开关设置
    /// </summary>
    public void MusicSwitch()
    {
        musicSwitch = !musicSwitch;
        PlayerPrefs.SetInt("MusicSwitch", musicSwitch ? 1 : 0);
    }
    /// <summary>
    /// 音效开关设置
    /// </summary>
    public void SoundSwitch()
    {
        soundSwitch = !soundSwitch;
        PlayerPrefs.SetInt("SoundSwitch", soundSwitch ? 1 : 0);
        _audio.mute = soundSwitch;
    }
    /// <summary>
    /// 播放声音带切换
    /// </summary>
    /// <param name="clip"></param>
    public static void Play(AudioClip clip)
    {
        // Replaces whatever clip is loaded and restarts playback from the beginning.
        _audio.clip = clip;
        _audio.Play();
    }
    /// <summary>
    /// 播放当前声音不切换
    /// </summary>
    public static void Play()
    {
        _audio.Play();
    }
}

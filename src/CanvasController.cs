/*
 * Controls the hall canvas: toggles its panels, plays the shared click sound, and shows the music
 * and sound switch states from AudioClipManager. It also relays every pointer click on the canvas
 * to the static eventPanel event. Popups such as BuySkinUI subscribe to that event to close
 * themselves on an outside click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanvasController : MonoBehaviour, IPointerClickHandler
{
    public GameObject MainPanel, PlayInfo, RankingPanel, SetUpPanel, Legion, PurpleCoinPanel, InboxPanel, changeNamePanel, helpPanel, servicePanel, policyPanel, producerPanel;
    public AudioSource backGroundMusic;
    public Image soundSwitchImage, musicSwitchImage;
    public Sprite[] greenAndRed;

    public delegate void PanelDelegete(GameObject panel);
    /// <summary>
    /// Static, so subscribers must remove themselves or they remain attached to the event.
    /// </summary>
    public static event PanelDelegete eventPanel;

    public static CanvasController Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
        // Activating the Legion object lets its Awake and Start run; Legion's Start then requests
        // heroes and hides itself.
        Legion.SetActive(true);
    }

    void Start()
    {
        AudioSoundSwitch(musicSwitchImage, AudioClipManager.Instance.musicSwitch);
        AudioSoundSwitch(soundSwitchImage, AudioClipManager.Instance.soundSwitch);
        backGroundMusic.clip = AudioClipManager.Instance.hallBackGroundClip;
        // A true musicSwitch means muted, and it drives both the mute flag and the switch image.
        backGroundMusic.mute = AudioClipManager.Instance.musicSwitch;
        backGroundMusic.Play();
    }

    // 战报
    public void PowerPlayInfo()
    {
        // Each Power* method flips one panel's active state, so the same button both opens and
        // closes it.
        PlayInfo.SetActive(!PlayInfo.activeSelf);
        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }
    // 排名
    public void PowerRankingPanel()
    {
        RankingPanel.SetActive(!RankingPanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 设置
    public void PowerSetUpPanel()
    {
        SetUpPanel.SetActive(!SetUpPanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 紫金币
    public void PowerPurpleCoinPanel()
    {
        PurpleCoinPanel.SetActive(!PurpleCoinPanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 收信箱
    public void PowerInboxPanel()
    {
        InboxPanel.SetActive(!InboxPanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 军团
    public void PowerLegion()
    {
        Legion.SetActive(!Legion.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 更改昵称
    public void PowerChangeNamePanel()
    {
        changeNamePanel.SetActive(!changeNamePanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 帮助
    public void PowerHelpPanel()
    {
        helpPanel.SetActive(!helpPanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 服务协议
    public void PowerServicePanel()
    {
        servicePanel.SetActive(!servicePanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 隐私政策
    public void PowerPolicyPanel()
    {
        policyPanel.SetActive(!policyPanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 厂商信息
    public void PowerProducerPanel()
    {
        producerPanel.SetActive(!producerPanel.activeSelf);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 音效开关
    public void PowerSoundEffect()
    {
        // 音效 
        AudioClipManager.Instance.SoundSwitch();

        // Redrawn after SoundSwitch so the image shows the new state.
        AudioSoundSwitch(soundSwitchImage, AudioClipManager.Instance.soundSwitch);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    // 音乐开关
    public void PowerMusic()
    {
        AudioClipManager.Instance.MusicSwitch();

        backGroundMusic.mute = AudioClipManager.Instance.musicSwitch;

        AudioSoundSwitch(musicSwitchImage, AudioClipManager.Instance.musicSwitch);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventPanel == null)
            return;

        // pointerEnter is the object under the pointer, and subscribers compare it with their own
        // panels.
        eventPanel(eventData.pointerEnter);
    }

    void AudioSoundSwitch(Image image, bool isOff)
    {
        // When isOff is true, the switch shows greenAndRed[1] and "关闭"; otherwise it shows index 0
        // and "开启".
        image.sprite = isOff ? greenAndRed[1] : greenAndRed[0];
        image.GetComponentInChildren<Text>().text = isOff ? "关闭" : "开启";
    }

    // 通用的声音 
    public void AudioClickPlay()
    {
        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }
}

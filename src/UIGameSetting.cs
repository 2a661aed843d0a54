/*
 * Builds the settings page. Awake finds each button under the page's transform and binds its click
 * handler. Start then reads the saved sound, music and shock flags and shows one button of each
 * open/close pair. Each pair works as a toggle: the visible button shows the current state, and
 * pressing it calls a Set...State method. That method swaps the pair, saves the new flag and
 * passes it to SoundManage. Start uses the fields Awake fills, so Awake must run first.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGameSetting : BaseUIPage
{
    private Button closeBtn;
    private Button soundOpen;
    private Button soundClose;
    private Button musicOpen;
    private Button musicClose;
    private Button shockOpen;
    private Button shockClose;
    private Button restoreBtn;
    private Button helpBtn;

    public UIGameSetting() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameSetting";
    }

    protected override void Awake()
    {
        closeBtn = transform.Find("BG/Button_Black").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage();
        });

        soundOpen = transform.Find("Button_SoundOpen").GetComponent<Button>();
        // Pressing the visible "open" button switches the setting off. State 0 hides this button
        // and shows its "close" counterpart, and the other handlers below mirror this.
        soundOpen.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(soundOpen);
            SetSoundState(0);
        });

        soundClose = transform.Find("Button_SoundClose").GetComponent<Button>();
        soundClose.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(soundClose);
            SetSoundState(1);
        });

        musicOpen = transform.Find("Button_MusicOpen").GetComponent<Button>();
        musicOpen.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(musicOpen);
            SetMusicState(0);
        });

        musicClose = transform.Find("Button_MusicClose").GetComponent<Button>();
        musicClose.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(musicClose);
            SetMusicState(1);
        });

        shockOpen = transform.Find("Button_ShockOpen").GetComponent<Button>();
        shockOpen.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(shockOpen);
            SetShockState(0);
        });

        shockClose = transform.Find("Button_ShockClose").GetComponent<Button>();
        shockClose.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(shockClose);
            SetShockState(1);
        });

        restoreBtn = transform.Find("Button_Synchronize").GetComponent<Button>();
        restoreBtn.onClick.AddListener(() => {
            ComponentExtend.PlayAudio(restoreBtn);
            // In debug builds the click sound still plays, but no restore request reaches the
            // platform.
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnRestoreIAP("mp_removeads");
        });
    }

    protected override void Start()
    {
        // A stored value of 1 means on. Any other value, including whatever GetIntData returns for
        // a key never saved, shows the "close" button instead.
        int soundOpen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("SoundOpen");
        int musicOpen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen");
        int shockOpen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ShockOpen");
        bool soundIsOpen = soundOpen == 1;
        this.soundOpen.gameObject.SetActive(soundIsOpen);
        soundClose.gameObject.SetActive(!soundIsOpen);
        bool musicIsOpen = musicOpen == 1;
        this.musicOpen.gameObject.SetActive(musicIsOpen);
        musicClose.gameObject.SetActive(!musicIsOpen);
        bool shockIsOpen = shockOpen == 1;
        this.shockOpen.gameObject.SetActive(shockIsOpen);
        shockClose.gameObject.SetActive(!shockIsOpen);
    }

    /// <summary>
    /// Takes 0 for off and any non-zero value for on. For example, 1 shows soundOpen, hides
    /// soundClose, stores 1 under SoundOpen and turns sound on in SoundManage. The raw int is
    /// saved, so Start's == 1 check would show a non-zero value other than 1 as off; the callers
    /// here pass only 0 or 1.
    /// </summary>
    void SetSoundState(int _state)
    {
        bool state = _state != 0;
        soundOpen.gameObject.SetActive(state);
        soundClose.gameObject.SetActive(!state);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("SoundOpen", _state);
        Singleton<SoundManage>.Instance.SetSoundOpen(state);
    }

    /// <summary>
    /// Same pattern as SetSoundState, for the MusicOpen key and SoundManage's music switch.
    /// </summary>
    void SetMusicState(int _state)
    {
        bool state = _state != 0;
        musicOpen.gameObject.SetActive(state);
        musicClose.gameObject.SetActive(!state);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("MusicOpen", _state);
        Singleton<SoundManage>.Instance.SetMusicOpen(state);
    }

    /// <summary>
    /// Same pattern for the ShockOpen key; the shock flag is also handed to SoundManage.
    /// </summary>
    void SetShockState(int _state)
    {
        bool state = _state != 0;
        shockOpen.gameObject.SetActive(state);
        shockClose.gameObject.SetActive(!state);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("ShockOpen", _state);
        Singleton<SoundManage>.Instance.SetShockOpen(state);
    }
}

/*
 * Plays the game's looping background music and one-shot sound effects from the AudioData table.
 * Init must run before any other call. It loads the table and creates one persistent object with a
 * looping music source and a separate effect source. It also takes the music clip from the row
 * whose Index is 1 and reads the three saved switches. PlayMusic plays an effect by its table ID,
 * loading the clip from Resources on every call. It does nothing while sound is off or when the ID
 * is unknown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理：背景音乐（AudioData 的 Index 1）和音效（Index 2），按设置开关
/// </summary>
public class SoundManage : Singleton<SoundManage>
{
    // 音效ID，对应 AudioData 表
    public const int Button = 2;
    public const int Fill = 3;
    public const int Hammer = 4;
    public const int Merge = 5;
    public const int Rainbow = 6;
    public const int Failure = 7;
    public const int CardMerge = 8;
    public const int LevelUp = 9;

    private Dictionary<int, AudioData> audioDataDic = new Dictionary<int, AudioData>();
    private AudioSource musicSource;
    private AudioSource soundSource;
    private bool isSoundOpen = true;
    private bool isShockOpen = true;

    public void Init()
    {
        audioDataDic = AudioDataLoad.LoadAll();
        GameObject go = new GameObject("SoundManage");
        Object.DontDestroyOnLoad(go);
        musicSource = go.AddComponent<AudioSource>();
        musicSource.loop = true;
        soundSource = go.AddComponent<AudioSource>();
        foreach (AudioData data in audioDataDic.Values)
        {
            // If several rows have Index 1, the last one enumerated sets the clip; if none does,
            // the music source has no clip.
            if (data.Index == 1)
                musicSource.clip = LoadClip(data);
        }
        // An unset switch counts as on, as the saved defaults have it.
        isSoundOpen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("SoundOpen") != 0;
        isShockOpen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ShockOpen") != 0;
        // Music has no stored flag in this class: its switch only starts or stops the music
        // source.
        SetMusicOpen(Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen") != 0);
    }

    private AudioClip LoadClip(AudioData _data)
    {
        return Resources.Load<AudioClip>(_data.Path + "/" + _data.Resource);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayMusic(int _id)
    {
        if (!isSoundOpen || !audioDataDic.ContainsKey(_id))
            return;
        soundSource.PlayOneShot(LoadClip(audioDataDic[_id]));
    }

    public void SetSoundOpen(bool _isOpen)
    {
        isSoundOpen = _isOpen;
    }

    public void SetMusicOpen(bool _isOpen)
    {
        if (_isOpen)
            musicSource.Play();
        else
            musicSource.Stop();
    }

    /// <summary>
    /// Kept for whatever vibrates; nothing in the game vibrates yet.
    /// </summary>
    public void SetShockOpen(bool _isOpen)
    {
        isShockOpen = _isOpen;
    }
}

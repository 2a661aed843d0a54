using UnityEngine;

/// <summary>
/// 企划配置的音效数据
/// </summary>
public class AudioData
{
    /// <summary>
    /// 音效ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 音效种类 ：1=背景音，2=音效
    /// </summary>
    public int Index;

    /// <summary>
    /// 音效名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 音效介绍
    /// </summary>
    public string Path;

    /// <summary>
    /// 音效资源名字
    /// </summary>
    public string Resource;
}

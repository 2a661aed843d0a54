using UnityEngine;

/// <summary>
/// 组件扩展方法
/// </summary>
public static class ComponentExtend
{
    /// <summary>
    /// 播放按钮音效
    /// </summary>
    public static void PlayAudio(this Component _component)
    {
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Button);
    }

    /// <summary>
    /// 显示或隐藏组件所在的物体
    /// </summary>
    public static void SetActive(this Component _component, bool _active)
    {
        _component.gameObject.SetActive(_active);
    }
}

using UnityEngine;
using DG.Tweening;
using System.Timers;


namespace ZalvaLor.UI
{
    /// <summary>
    /// UI布局策略
    /// </summary>
    public enum UIType
    {
        Normal,               //默认（隐藏其他页面）    
        Fixed,                //不隐藏其他页面      
        PopUp,                //弹出窗口
        None,                 //无动作
    }

    public enum UIMode
    {
        DoNothing,//Default
        HideOther,
        NeedBack,
        /// <summary>
        /// This member has no match in UIPageMode.
        /// </summary>
        NoNeedBack
    }

    /// <summary>
    /// UI入口函数
    /// </summary>
    public enum UICollider
    {
        /// <summary>
        /// None is 0, the value of an unset field.
        /// </summary>
        None,//Default
        Normal,
        WithBg
    }
}

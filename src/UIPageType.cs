/// <summary>
/// UI布局策略
/// </summary>
public enum UIPageType
{
    /// <summary>
    /// Normal is 0, the value of an unset field.
    /// </summary>
    Normal,               //默认（隐藏其他页面）    
    Fixed,                //不隐藏其他页面      
    PopUp,                //弹出窗口
    None,                 //无动作
}

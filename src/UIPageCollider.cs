/// <summary>
/// UI入口函数
/// </summary>
public enum UIPageCollider
{
    /// <summary>
    /// None is the only named member.
    /// </summary>
    None,//Default
}

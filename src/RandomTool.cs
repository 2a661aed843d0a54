/// <summary>
/// 随机数工具
/// </summary>
public class RandomTool
{
    /// <summary>
    /// An int from _min up to but not including _max, so it can pick a list index.
    /// </summary>
    public static int RandomRange(int _min, int _max)
    {
        return UnityEngine.Random.Range(_min, _max);
    }

    /// <summary>
    /// An int from _min to _max, both included.
    /// </summary>
    public static int RandomRangeContainMax(int _min, int _max)
    {
        return UnityEngine.Random.Range(_min, _max + 1);
    }
}

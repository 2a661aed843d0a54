/// <summary>
/// 单例基类：第一次读取 Instance 时创建唯一的实例
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Created only on the first read, by T's parameterless constructor; every later read
            // returns that same object.
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}

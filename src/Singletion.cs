/// <summary>
/// The same single instance as Singleton&lt;T&gt;, under the second name some managers use, with the
/// lower-case instance they also read.
/// </summary>
public class Singletion<T> : Singleton<T> where T : class, new()
{
    public static T instance { get { return Instance; } }
}

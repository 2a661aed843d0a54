/// <summary>
/// The same single instance as Singleton&lt;T&gt;, under the second name some managers use.
/// </summary>
public class Singletion<T> : Singleton<T> where T : class, new()
{
}

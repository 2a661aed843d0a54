/// <summary>
/// Serializable record of an id, a key name, and int and string values.
/// </summary>
[System.Serializable]
public class Config {
    public int id;
    public int int_value;
    public string key_name;
    public string string_value;
}

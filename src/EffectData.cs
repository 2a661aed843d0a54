using LitJson;

/// <summary>
/// Row type for effect data: two ints and three strings.
/// </summary>
public class EffectData {
    public int ID;
    public int Index;
    public string Name;
    public string Path;
    public string Resource;
}

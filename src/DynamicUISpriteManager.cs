/*
 * Lazily created singleton that loads all sprites under known Resources folders and serves them by
 * type and sprite name. pathDic maps each type to a folder, and LoadSprite fills spriteDic with
 * one name-to-sprite map per type. Every lookup first calls DetectionNull, which reloads when the
 * count of loaded types differs from the count of paths, so the first lookup triggers loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicUISpriteManager {
    public const string NumberIcon = "NumberIcon"; // 图标类型

    protected static DynamicUISpriteManager _instance;
    public static DynamicUISpriteManager Instance {
        get {
            if (_instance == null) {
                _instance = new DynamicUISpriteManager();
            }

            return _instance;
        }
    }

    bool isLoaded = false;
    Dictionary<string, Dictionary<string, Sprite>> spriteDic = new Dictionary<string, Dictionary<string, Sprite>>();
    Dictionary<string, string> pathDic = new Dictionary<string, string>();

    private DynamicUISpriteManager() {
        this.InitPathInfo();
    }

    void InitPathInfo() {
        this.pathDic.Add(NumberIcon, "Sprites/Box/Tile_Number");            // 数字图片
    }

    /// <summary>
    /// Empties the cache so the next lookup finds a count mismatch and loads again.
    /// </summary>
    public void ClearSpriteDic() {
        this.isLoaded = false;
        this.spriteDic.Clear();
    }

    public void LoadSprite() {
        if (this.isLoaded) {
            return;
        }
        this.isLoaded = true;

        foreach (var type in this.pathDic.Keys) {
            if (!this.spriteDic.ContainsKey(type)) {
                Dictionary<string, Sprite> dic = new Dictionary<string, Sprite>();

                var sps = Resources.LoadAll<Sprite>(this.pathDic[type]);
                for (int i = 0; i < sps.Length; i++) {
                    // When several sprites share a name, the first one loaded is kept and later
                    // ones are only logged.
                    if (!dic.ContainsKey(sps[i].name)) {
                        dic.Add(sps[i].name, sps[i]);
                    }
                    else {
                        Debug.Log("dySpriteDic中已经存在：" + sps[i].name + "这个Key了");
                    }
                }

                this.spriteDic.Add(type, dic);
            }
        }
    }

    void DetectionNull() {
        if (this.spriteDic.Count == this.pathDic.Count) {
            return;
        }
        this.spriteDic.Clear();
        this.LoadSprite();
    }

    // 获取图片
    public Sprite BaseNameAndTypeGetSprite(string _type, string _name) {
        this.DetectionNull();

        if (!this.spriteDic.ContainsKey(_type)) {
            return null;
        }
        if (!this.spriteDic[_type].ContainsKey(_name)) {
            return null;
        }
        return this.spriteDic[_type][_name];
    }

    // 获取键值
    public Dictionary<string, Sprite> BaseTypeGetSpriteDic(string _type) {
        this.DetectionNull();

        if (!this.spriteDic.ContainsKey(_type)) {
            return null;
        }
        return this.spriteDic[_type];
    }
}

/*
 * Loads effect records from the JSON asset Data/EffectData in Resources into a dictionary keyed by
 * ID. Name, Path and Resource are stored as the string forms of their JSON values.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class EffectData
{
    public int ID;// ID
    public int Index;// 序号
    public string Name;// 名称
    public string Path;// 动效路径
    public string Resource;// 动画播放资源
}

public class EffectDataLoad
{
    /// <summary>
    /// Builds and returns a new dictionary on every call.
    /// </summary>
    public static Dictionary<int, EffectData> LoadAll()
    {
        Dictionary<int, EffectData> _dataList = new Dictionary<int, EffectData>();
        TextAsset jsonInfos = Resources.Load("Data/EffectData") as TextAsset;
        JsonData infosList = JsonMapper.ToObject(jsonInfos.text);

        // An empty array returns null, while a missing asset or a repeated ID throws.
        if (infosList.Count <= 0)
            return null;
        for (int i = 0; i < infosList.Count; i++)
        {
            EffectData _data = new EffectData();
            JsonData infoData = infosList[i];
            _data.ID = int.Parse(infoData["ID"].ToString());// ID
            _data.Index = int.Parse(infoData["Index"].ToString());// 序号
            _data.Name = infoData["Name"].ToString();// 名称
            _data.Path = infoData["Path"].ToString();// 动效路径
            _data.Resource = infoData["Resource"].ToString();// 动画播放资源

            _dataList.Add(_data.ID, _data);
        }
        return _dataList;

    }

}

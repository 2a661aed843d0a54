/*
 * Reads the Data/AudioData text resource as a JSON array and builds a table keyed by each entry's
 * ID, parsing ID and Index with int.Parse. An empty array returns null rather than an empty table,
 * and a repeated ID makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 读取音效数据
/// </summary>
public class AudioDataLoad
{
    /// <summary>
    /// 加载所有音效数据
    /// </summary>
    public static Dictionary<int, AudioData> LoadAll()
    {
        Dictionary<int, AudioData> data = new Dictionary<int, AudioData>();
        //从Json文件加载数据
        JsonData json = JsonMapper.ToObject((Resources.Load("Data/AudioData") as TextAsset).text);
        if (json.Count <= 0)
            return null;
        
        for (int i = 0; i < json.Count; i++)
        {
            AudioData tmpConfig = new AudioData();
            JsonData tmpJson = json[i];
            tmpConfig.ID = int.Parse(tmpJson["ID"].ToString());
            tmpConfig.Index = int.Parse(tmpJson["Index"].ToString());
            tmpConfig.Name = tmpJson["Name"].ToString();
            tmpConfig.Path = tmpJson["Path"].ToString();
            tmpConfig.Resource = tmpJson["Resource"].ToString();
            
            data.Add(tmpConfig.ID, tmpConfig);
        }

        return data;
    }
}

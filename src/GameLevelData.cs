using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GameLevelData
{
    public int ID; //ID
    public int Index; //等级
    public int Exp; //升到下一级需要的经验
}

public class GameLevelDataLoad
{
    /// <summary>
    /// Builds an ID-keyed lookup from Resources/Data/GameLevelData. An empty array returns null,
    /// not an empty dictionary.
    /// </summary>
    public static Dictionary<int, GameLevelData> LoadAll() // 加载所有
    {
        Dictionary<int, GameLevelData> _dataList = new Dictionary<int, GameLevelData>();

        TextAsset jsonInfos = Resources.Load("Data/GameLevelData") as TextAsset;

        JsonData infosList = JsonMapper.ToObject(jsonInfos.text);
        if (infosList.Count <= 0)
            return null;

        for (int i = 0; i < infosList.Count; i++)
        {
            GameLevelData _data = new GameLevelData();
            JsonData infoData = infosList[i];

            _data.ID = int.Parse(infoData["ID"].ToString());  //ID
            _data.Index = int.Parse(infoData["Index"].ToString());  //等级
            _data.Exp = int.Parse(infoData["Exp"].ToString());  //经验

            // A repeated ID throws here, so IDs must be unique in the table.
            _dataList.Add(_data.ID, _data);
        }
        return _dataList;
    }
}

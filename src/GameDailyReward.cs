/*
 * Reads the daily reward table from the Data/GameDailyReward text asset in Resources. LoadAll
 * parses the JSON array with LitJson and turns each element into a GameDailyReward, using
 * int.Parse for the numeric fields and ToString for Name. It returns the rows keyed by ID.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GameDailyReward
{
	public int ID; //ID
    public int Index; //序号
    public string Name; //名称
    public int Days; //Days
    public int GetGoldCoins; //GetGoldCoins
}

public class GameDailyRewardLoad
{
    public static Dictionary<int, GameDailyReward> LoadAll() // 加载所有
    {
        Dictionary<int, GameDailyReward> _dataList = new Dictionary<int, GameDailyReward>();
        TextAsset jsonInfos = Resources.Load("Data/GameDailyReward") as TextAsset;
		
        JsonData infosList = JsonMapper.ToObject(jsonInfos.text);
        // An empty array gives null rather than an empty dictionary.
        if (infosList.Count <= 0)
            return null;
		
        for (int i = 0; i < infosList.Count; i++)
        {
            GameDailyReward _data = new GameDailyReward();
            JsonData infoData = infosList[i];
			
            _data.ID = int.Parse(infoData["ID"].ToString());			 //ID
			_data.Index = int.Parse(infoData["Index"].ToString());			 //序号
			_data.Name =  infoData["Name"].ToString();			 //名称
		    _data.Days = int.Parse(infoData["Days"].ToString());			 //Days
		    _data.GetGoldCoins = int.Parse(infoData["GetGoldCoins"].ToString());			 //GetGoldCoins
			
            // Dictionary.Add throws on a repeated key, so each ID in the data must be unique.
            _dataList.Add(_data.ID, _data);
			
        }
        return _dataList;
    }


}

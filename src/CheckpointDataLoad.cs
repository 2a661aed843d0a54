/*
 * Reads every level record from the JSON asset Data/CheckpointData in Resources into a dictionary
 * keyed by ID. Each array element becomes one CheckpointData. Every value goes through its string
 * form before parsing, so the JSON may store numbers either as numbers or as strings.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 关卡数据信息
/// </summary>
public class CheckpointData {
    public int ID;
    public int Index;
    public int NeedScore;
    public List<int> ColorList;
    public float Times;

    /// <summary>
    /// Five numbered Time slots pair by suffix with SpeedStart and SpeedEnd below, and the loader
    /// fills all fifteen.
    /// </summary>
    public float Time01;
    public float Time02;
    public float Time03;
    public float Time04;
    public float Time05;

    public float SpeedStart01;
    public float SpeedStart02;
    public float SpeedStart03;
    public float SpeedStart04;
    public float SpeedStart05;
    public float SpeedEnd01;
    public float SpeedEnd02;
    public float SpeedEnd03;
    public float SpeedEnd04;
    public float SpeedEnd05;
}

public class CheckpointDataLoad {
    public static Dictionary<int, CheckpointData> LoadAll() {
        Dictionary<int, CheckpointData> dic = new Dictionary<int, CheckpointData>();

        // Resources.Load returns null if the asset is missing, and reading text from it then
        // throws.
        TextAsset textAsset = Resources.Load("Data/CheckpointData") as TextAsset;

        JsonData jsonDatas = JsonMapper.ToObject(textAsset.text);
        int row = jsonDatas.Count;
        // An empty array yields null rather than an empty dictionary, so callers must check for
        // null.
        if (row <= 0) { return null; }

        for (int i = 0; i < row; i++) {
            CheckpointData data = new CheckpointData();

            JsonData jsonData = jsonDatas[i];

            data.ID = int.Parse(jsonData["ID"].ToString());
            data.Index = int.Parse(jsonData["Index"].ToString());
            data.NeedScore = int.Parse(jsonData["NeedScore"].ToString());
            data.ColorList = new List<int>();
            int _colorNum = jsonData["ColorList"].Count;
            for (int j = 0; j < _colorNum; j++) {
                // ColorList keeps the JSON order, and an empty array gives an empty list.
                data.ColorList.Add(int.Parse(jsonData["ColorList"][j].ToString()));
            }
            // float.Parse uses the current culture, so where the decimal separator is a comma a
            // value such as 1.5 may parse wrongly or throw.
            data.Times = float.Parse(jsonData["Times"].ToString());

            data.Time01 = float.Parse(jsonData["Time01"].ToString());
            data.Time02 = float.Parse(jsonData["Time02"].ToString());
            data.Time03 = float.Parse(jsonData["Time03"].ToString());
            data.Time04 = float.Parse(jsonData["Time04"].ToString());
            data.Time05 = float.Parse(jsonData["Time05"].ToString());

            data.SpeedStart01 = float.Parse(jsonData["SpeedStart01"].ToString());
            data.SpeedStart02 = float.Parse(jsonData["SpeedStart02"].ToString());
            data.SpeedStart03 = float.Parse(jsonData["SpeedStart03"].ToString());
            data.SpeedStart04 = float.Parse(jsonData["SpeedStart04"].ToString());
            data.SpeedStart05 = float.Parse(jsonData["SpeedStart05"].ToString());
            data.SpeedEnd01 = float.Parse(jsonData["SpeedEnd01"].ToString());
            data.SpeedEnd02 = float.Parse(jsonData["SpeedEnd02"].ToString());
            data.SpeedEnd03 = float.Parse(jsonData["SpeedEnd03"].ToString());
            data.SpeedEnd04 = float.Parse(jsonData["SpeedEnd04"].ToString());
            data.SpeedEnd05 = float.Parse(jsonData["SpeedEnd05"].ToString());

            // A repeated ID throws and stops the whole load.
            dic.Add(data.ID, data);
        }

        return dic;
    }
}

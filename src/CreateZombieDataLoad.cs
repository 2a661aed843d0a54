/*
 * Reads every record from the JSON asset Data/CreateZombieData in Resources into a dictionary
 * keyed by ID. Each value is parsed through its string form. It returns null for an empty array,
 * and throws if the asset is missing or an ID repeats.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CreateZombieData {
    public int ID;
    public int Index;
    public int Min;
    public int Max;
    public int Next;
    public int Num;
    public List<int> Zombie;
}

public class CreateZombieDataLoad {
    public static Dictionary<int, CreateZombieData> LoadAll() {
        Dictionary<int, CreateZombieData> dic = new Dictionary<int, CreateZombieData>();

        TextAsset textAsset = Resources.Load("Data/CreateZombieData") as TextAsset;

        JsonData jsonDatas = JsonMapper.ToObject(textAsset.text);
        int row = jsonDatas.Count;
        if (row <= 0) { return null; }

        for (int i = 0; i < row; i++) {
            CreateZombieData data = new CreateZombieData();

            JsonData jsonData = jsonDatas[i];

            data.ID = int.Parse(jsonData["ID"].ToString());
            data.Index = int.Parse(jsonData["Index"].ToString());
            data.Min = int.Parse(jsonData["Min"].ToString());
            data.Max = int.Parse(jsonData["Max"].ToString());
            data.Next = int.Parse(jsonData["Next"].ToString());
            data.Num = int.Parse(jsonData["Num"].ToString());
            // Zombie keeps the JSON array's order, and an empty array gives an empty list.
            data.Zombie = new List<int>();
            int _cNum = jsonData["Zombie"].Count;
            for (int j = 0; j < _cNum; j++) {
                data.Zombie.Add(int.Parse(jsonData["Zombie"][j].ToString()));
            }

            dic.Add(data.ID, data);
        }

        return dic;
    }
}

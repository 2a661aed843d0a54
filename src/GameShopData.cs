/*
 * Loads shop entries from the JSON array stored in Resources at Data/GameShopData. Each array
 * element is copied field by field into a GameShopData, with numbers parsed from text and the
 * Product array read as ints, and the entries are returned in a dictionary keyed by ID. An empty
 * array makes LoadAll return null instead of an empty dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GameShopData
{
    public int ID;

    public int Index;
    public string GoodsId;
    public string Name;
    public string ProductDescription;
    public string ProductIcon;
    public float ProductPrice;
    public List<int> Product;
    public int ProductType;
    public int Count;

    public GameShopData()
    {

    }
}

public class GameShopDataLoad
{
    /// <summary>
    /// 一次加载所有
    /// </summary> 
    public static Dictionary<int, GameShopData> LoadAll()
    {
        Dictionary<int, GameShopData> dic = new Dictionary<int, GameShopData>();

        JsonData jsonData = JsonMapper.ToObject((Resources.Load("Data/GameShopData")as TextAsset).text);
        // An empty array returns null, so callers must check for it.
        if (jsonData.Count <= 0)
        {
            return null;
        }

        for (int i = 0; i < jsonData.Count; i++)
        {
            GameShopData _shopData = new GameShopData();
            JsonData _data = jsonData[i];

            _shopData.ID = int.Parse(_data["ID"].ToString());
            _shopData.Index = int.Parse(_data["Index"].ToString());
            _shopData.GoodsId = _data["GoodsId"].ToString();
            _shopData.Name = _data["Name"].ToString();
            _shopData.ProductDescription = _data["ProductDescription"].ToString();
            _shopData.ProductIcon = _data["ProductIcon"].ToString();
            _shopData.ProductPrice = float.Parse(_data["ProductPrice"].ToString());
            _shopData.Product = new List<int>();
            // Product is a nested JSON array, and each of its elements is parsed into an int.
            int num01 = _data["Product"].Count;
            for (int j = 0; j < num01; j++)
            {
                _shopData.Product.Add(int.Parse(_data["Product"][j].ToString()));
            }
            _shopData.ProductType = int.Parse(_data["ProductType"].ToString());
            _shopData.Count = int.Parse(_data["Count"].ToString());

            // Dictionary.Add throws if two entries share an ID.
            dic.Add(_shopData.ID, _shopData);
        }

        return dic;
    }
}

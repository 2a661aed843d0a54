/*
 * Keeps all player save data in one LitJson object in memory and mirrors it as a single JSON
 * string stored under the SaveDataKey entry of PlayerPrefs. Init fills in defaults, then
 * GetJsonData lays the stored values over them and writes the merged result back. Each setter
 * changes the in-memory object and then rewrites the whole string at once. Getters read only from
 * memory and return 0, an empty string, null or an empty list when a key is absent. Init must run
 * before any other member, because the object is null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;

public class GamePlayerPrefsManager : Singleton<GamePlayerPrefsManager>
{
    //-特殊数据
    public const string SaveDataKey = "SaveData";       // 储存数据的键

    //-用户数据
    public const string FirstLogin = "FirstLogin";      // 第一次登陆
    public const string PlayerCode = "PlayerCode";      // 玩家ID
    public const string SoundOpen = "SoundOpen";        // 声音开关
    public const string MusicOpen = "MusicOpen";        // 音乐开关
    public const string ShockOpen = "ShockOpen";        // 震动开关
    public const string FirstStar = "FirstStar";        // 新手第一期星星数
    public const string GameCourse = "GameCourse";      // 新手引导阶段

    public const string ShopData = "ShopData";          // 商城数据
    public const string SignInData = "SignInData";      // 签到数据
    public const string SignInTime = "SignInTime";      // 最后签到时间
    public const string SignInCount = "SignInCount";    // 已签到次数
    public const string SingleSignInCount = "SingleSignInCount";// 单列签到数据
    public const string TokenReward = "TokenReward";    // 可领取的免费钻石
    public const string NotAds = "NotAds";  //是否移除广告

    public const string Subscribe = "Subscribe";// 订阅
    public const string SubscribeDate = "SubscribeDate";// 订阅

    public const string PlayerToken = "PlayerToken";    // 玩家钻石数量
    public const string GiveToken = "GiveToken";
    public const string PlayerScore = "PlayerScore";    // 玩家分数
    public const string PlayerLevel = "PlayerLevel";    // 玩家等级
    public const string PlayerExp = "PlayerExp";        // 玩家经验
    public const string PlayerRevive = "PlayerRevive";  // 玩家复活次数
    public const string PlayerSkin = "PlayerSkin";  // 玩家当前皮肤
    public const string PlayerSkins = "PlayerSkins";  // 拥有的皮肤

    public const string TasksData = "TasksData";        // 任务信息

    public const string PlayerMaxNumber = "PlayerMaxNumber";// 玩家最高数字
    public const string PlayerFill = "PlayerFill";      // 玩家发牌次数

    public const string HaveGame = "HaveGame";          // 是否有游戏存档

    public const string MergeNumberList = "MergeNumberList";// 数字堆叠关卡数字堆数据
    public const string CardNumberList = "CardNumberList";// 数字堆叠关卡底部牌数据
    public const string DiamondList = "DiamondList";// 钻石关卡钻石数量
    public const string DiamondColumnIndex = "DiamondColumnIndex";// 钻石列位置
    public const string DiamondLineIndex = "DiamondLineIndex";// 钻石行位置
    public const string GameScore = "GameScore";            // 当次游戏分数
    public const string GameMaxNumber = "GameMaxNumber";    // 当次游戏最高数字
    public const string RewardDiamond = "RewardDiamond";    // 当次游戏的奖励钻石

    /// <summary>
    /// The in-memory copy of every saved value. Top-level keys are the constants above. Shop,
    /// sign-in and single sign-in data are nested objects, skins and board data are arrays, and
    /// TasksData holds a JSON string.
    /// </summary>
    JsonData jsonData;


    //初始化
    public void Init()
    {
        // Defaults are set before loading, so a stored value for the same key replaces them and a
        // key missing from storage keeps them. On a first run FirstLogin is 1 and sound, music and
        // shock are on.
        jsonData = new JsonData();
        jsonData[FirstLogin] = 1;
        jsonData[PlayerCode] = string.Empty;
        jsonData[SoundOpen] = 1;
        jsonData[MusicOpen] = 1;
        jsonData[ShockOpen] = 1;
        jsonData[PlayerSkin] = 1;
        GetJsonData();
    }

    #region    本地数据读取及存储
    void GetJsonData()
    {
        // Nothing has been saved yet, so the defaults themselves become the first stored string.
        if (!PlayerPrefs.HasKey(SaveDataKey))
        {
            SaveData();
            return;
        }
        // This local shadows the field. Every stored key is copied onto the field, so stored keys
        // overwrite defaults and keys that exist only in storage are added.
        JsonData jsonData = JsonMapper.ToObject(PlayerPrefs.GetString(SaveDataKey));
        foreach (string key in jsonData.Keys)
        {
            this.jsonData[key] = jsonData[key];
        }
        // Writes the merged object back so that defaults absent from older stored data are
        // persisted as well.
        SaveData();
    }

    /// <summary>
    /// Removes a key by copying every other key into a fresh object and swapping it in, then saves.
    /// An absent key returns without writing anything.
    /// </summary>
    public void DelectData(string _key)
    {
        if(!Detection(_key)){
            return;
        }
        JsonData newJson = new JsonData();
        foreach(string key in jsonData.Keys){
            if(key == _key) continue;
            newJson[key] = jsonData[key];
        }
        jsonData = newJson;
        SaveData();
    }

    /// <summary>
    /// Serializes the entire object on every call, so the cost of each setter grows with the total
    /// amount of saved data.
    /// </summary>
    void SaveData()
    {
        PlayerPrefs.SetString(SaveDataKey, jsonData.ToJson());
    }

    /// <summary>
    /// Checks only top-level keys. Nested keys such as a goods id are checked separately against
    /// their own object.
    /// </summary>
    bool Detection(string _key)
    {
        return jsonData.Keys.Contains(_key);
    }

    /// <summary>
    /// 储存int
    /// </summary>
    public void SaveData(string _key, int _value)
    {
        // The getters parse the value's text, so a key should be read back with the getter that
        // matches the type it was stored with.
        jsonData[_key] = _value;
        SaveData();
    }

    /// <summary>
    /// 储存float
    /// </summary>
    public void SaveData(string _key, float _value)
    {
        jsonData[_key] = _value;
        SaveData();
    }

    /// <summary>
    /// 储存string
    /// </summary>
    public void SaveData(string _key, string _value)
    {
        jsonData[_key] = _value;
        SaveData();
    }

    /// <summary>
    /// Replaces the skin array as a whole rather than appending to it, so callers pass the full
    /// owned list each time.
    /// </summary>
    public void SaveSkinData(List<int> _indexs){
        jsonData[PlayerSkins] = new JsonData();
        for (int i = 0; i < _indexs.Count; i++)
        {
            jsonData[PlayerSkins].Add(_indexs[i]);
        }
        SaveData();
    }

    /// <summary>
    /// Counts purchases per goods id inside a nested object. A first purchase stores 1, and a
    /// second purchase reads 1 back and stores 2.
    /// </summary>
    public void SaveShopData(string _goodsid)
    {
        if(!Detection(ShopData)){
            jsonData[ShopData] = new JsonData();
        }
        if (!jsonData[ShopData].Keys.Contains(_goodsid))//Dictionary ShopData
        {
            jsonData[ShopData][_goodsid] = 1;
        }
        else
        {
            int ncount = int.Parse(jsonData[ShopData][_goodsid].ToString());
            jsonData[ShopData][_goodsid] = ncount + 1;
        }
        SaveData();
    }

    /// <summary>
    /// 更新签到数据
    /// </summary>
    public void SaveSignInData(string _signinTime, int _ncount)
    {
        // The time and the count are written together into one nested object, replacing the
        // previous pair.
        if(!Detection(SignInData)){
            jsonData[SignInData] = new JsonData();
        }
        jsonData[SignInData][SignInTime] = _signinTime;
        jsonData[SignInData][SignInCount] = _ncount;
        SaveData();
    }

    /// <summary>
    /// 保存单列签到数据
    /// </summary>
    public void SaveSingleSignInData(string _index, int _ncount)
    {
        if(!Detection(SingleSignInCount)){
            jsonData[SingleSignInCount] = new JsonData();
        }
        // The count is stored as text. GetSingleSignInData parses it back to an int.
        jsonData[SingleSignInCount][_index] = _ncount.ToString();
        SaveData();
    }

    /// <summary>
    /// 储存任务信息
    /// </summary>
    public void SaveTasksData(string _index, int _ncount)
    {
        // Task progress lives as a JSON string inside the main object, so each call parses it,
        // sets the index to _ncount (adding or overwriting), and stores it back as text.
        if(!Detection(TasksData)){
            jsonData[TasksData] = string.Empty;
        }
        JsonData jsonDatas = JsonMapper.ToObject(jsonData[TasksData].ToString());
        if (!jsonDatas.Keys.Contains(_index))
        {
            jsonDatas[_index] = _ncount;
        }
        else
        {
            jsonDatas[_index] = _ncount;
        }
        jsonData[TasksData] = jsonDatas.ToJson();
        SaveData();
    }

    /// <summary>
    /// An empty outer list deletes the key, so GetMergeNumberInfo later returns an empty list.
    /// Inner lists that are empty are skipped, so [[2,4],[],[8]] is stored as [[2,4],[8]] and reads
    /// back as two lists.
    /// </summary>
    public void SaveMergeNumberInfo(List<List<int>> _numberList){
        if(_numberList.Count == 0){
            DelectData(MergeNumberList);
            return;
        }
        jsonData[MergeNumberList] = new JsonData();
        for (int i = 0; i < _numberList.Count; i++)
        {
            if(_numberList[i].Count > 0){
                jsonData[MergeNumberList].Add(new JsonData());
                for (int j = 0; j < _numberList[i].Count; j++)
                {
                    // Count - 1 addresses the inner array that was just appended above.
                    jsonData[MergeNumberList][jsonData[MergeNumberList].Count - 1].Add(_numberList[i][j]);
                }
            }
        }
        SaveData();
    }

    /// <summary>
    /// An empty list deletes the key rather than storing an empty array.
    /// </summary>
    public void SaveCardNumberInfo(List<int> _numberList){
        if(_numberList.Count == 0){
            DelectData(CardNumberList);
            return;
        }
        jsonData[CardNumberList] = new JsonData();
        for (int i = 0; i < _numberList.Count; i++)
        {
            jsonData[CardNumberList].Add(_numberList[i]);
        }
        SaveData();
    }

    //存储钻石信息
    public void SaveDiamondInfo(List<DiamondMergeData> _diamondList){
        if(_diamondList.Count == 0){
            DelectData(DiamondList);
            return;
        }
        jsonData[DiamondList] = new JsonData();
        for (int i = 0; i < _diamondList.Count; i++)
        {
            JsonData jsonData1 = new JsonData();
            jsonData1[DiamondColumnIndex] = _diamondList[i].ColumnIndex;
            jsonData1[DiamondLineIndex] = _diamondList[i].LineIndex;
            jsonData[DiamondList].Add(jsonData1);
        }
        SaveData();
    }

    /// <summary>
    /// 读取int
    /// </summary>
    public int GetIntData(string _key)
    {
        // An absent key reads as 0, the same value a stored 0 gives.
        if(!Detection(_key)){
            return 0;
        }
        return int.Parse(jsonData[_key].ToString());
    }

    /// <summary>
    /// 读取float
    /// </summary>
    public float GetFloatData(string _key)
    {
        if (!Detection(_key))
        {
            return 0;
        }
        return float.Parse(jsonData[_key].ToString());
    }

    /// <summary>
    /// 读取string
    /// </summary>
    public string GetStringData(string _key)
    {
        if (!Detection(_key))
        {
            return string.Empty;
        }
        return jsonData[_key].ToString();
    }

    /// <summary>
    /// Rebuilds the owned skin ids by parsing each entry of the stored array.
    /// </summary>
    public List<int> GetSkinsData(){
        List<int> list = new List<int>();
        for (int i = 0; i < jsonData[PlayerSkins].Count; i++)
        {
            list.Add(int.Parse(jsonData[PlayerSkins][i].ToString()));
        }
        return list;
    }

    /// <summary>
    /// Returns the stored JsonData itself, not a copy. Edits made through it change memory but
    /// reach PlayerPrefs only on the next save call.
    /// </summary>
    public JsonData GetData(string _key)
    {
        if (!Detection(_key))
        {
            return null;
        }
        return jsonData[_key];
    }

    /// <summary>
    /// Returns 0 for a goods id that was never bought or when no purchase has been recorded at all.
    /// </summary>
    public int GetShopGoodsData(string _goodsid)
    {
        if(!Detection(ShopData)){
            return 0;
        }
        if (!jsonData[ShopData].Keys.Contains(_goodsid))
        {
            return 0;
        }
        return int.Parse(jsonData[ShopData][_goodsid].ToString());
    }

    /// <summary>
    /// 读取签到数据
    /// </summary> 
    public void GetSignInData(out string _signinTime,out int _ncount)
    {
        // Both outputs are set first so they hold empty values when the method returns early.
        _signinTime = string.Empty;
        _ncount = 0;
        if (!Detection(SignInData))
        {
            return;
        }
        _signinTime = jsonData[SignInData][SignInTime].ToString();
        _ncount = int.Parse(jsonData[SignInData][SignInCount].ToString());
    }

    /// <summary>
    /// 读取单列签到数据
    /// </summary>
    public int GetSingleSignInData(string _index)
    {
        if (!Detection(SingleSignInCount))
        {
            return 0;
        }
        if (!jsonData[SingleSignInCount].Keys.Contains(_index))
        {
            return 0;
        }
        return int.Parse(jsonData[SingleSignInCount][_index].ToString());
    }

    /// <summary>
    /// 读取保存的任务信息
    /// </summary>
    public int GetTaskData(string _index)
    {
        // Parses the embedded task string on every call. A missing index reads as 0.
        if (!Detection(TasksData))
        {
            return 0;
        }
        JsonData jsonDatas = JsonMapper.ToObject(jsonData[TasksData].ToString());
        if (!jsonDatas.Keys.Contains(_index))
        {
            return 0;
        }
        return int.Parse(jsonDatas[_index].ToString());
    }

    /// <summary>
    /// Mirrors SaveMergeNumberInfo and rebuilds one List&lt;int&gt; per stored inner array. It
    /// returns an empty list when nothing is stored.
    /// </summary>
    public List<List<int>> GetMergeNumberInfo(){
        List<List<int>> _numberList = new List<List<int>>();
        if(!Detection(MergeNumberList)){
            return _numberList;
        }
        for (int i = 0; i < jsonData[MergeNumberList].Count; i++)
        {
            _numberList.Add(new List<int>());
            for (int j = 0; j < jsonData[MergeNumberList][i].Count; j++)
            {
                _numberList[i].Add(int.Parse(jsonData[MergeNumberList][i][j].ToString()));
            }
        }
        return _numberList;
    }

    public List<int> GetCardNumberInfo(){
        List<int> _numberList = new List<int>();
        if(!Detection(CardNumberList)){
            return _numberList;
        }
        for (int i = 0; i < jsonData[CardNumberList].Count; i++)
        {
            _numberList.Add(int.Parse(jsonData[CardNumberList][i].ToString()));
        }
        return _numberList;
    }

    /// <summary>
    /// Restores only the column and line index of each diamond. Any other DiamondMergeData fields
    /// keep their default values.
    /// </summary>
    public List<DiamondMergeData> GetDiamondMergeData(){
        List<DiamondMergeData> list = new List<DiamondMergeData>();

        if(!Detection(DiamondList)){
            return list;
        }

        for (int i = 0; i < jsonData[DiamondList].Count; i++)
        {
            DiamondMergeData data = new DiamondMergeData();
            data.ColumnIndex = int.Parse(jsonData[DiamondList][i][DiamondColumnIndex].ToString());
            data.LineIndex = int.Parse(jsonData[DiamondList][i][DiamondLineIndex].ToString());
            list.Add(data);
        }
        return list;
    }
#endregion

}

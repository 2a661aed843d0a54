/*
 * Holds one object pool per prefab type in static fields so that board pieces, cards, score popups
 * and effects are reused instead of being created each time. LoadAllPrefabs loads each prefab from
 * Resources and wraps it in a BaseObjectPool with that type's initial, realloc and maximum sizes.
 * Every type then has a Create/Recover pair: Create takes an object and parents it, and Recover
 * detaches it and hands it back. Create returns null and Recover destroys the object when the pool
 * has not been built, so LoadAllPrefabs must run first. Effect pools are keyed by the ids in
 * GameStaticDataManager.effectDataDic, which must already be filled; ClearAll releases only those
 * effect pools.
 */
using UnityEngine;
using System.Collections.Generic;


public class GamePoolManager
{
    #region    公共点位
    /// <summary>
    /// Each group is the three size arguments passed to GeneratePool for one pool. The Effect sizes
    /// are shared by every pool in EffectPoolDic.
    /// </summary>
    public const int Effect_Init_Size = 3;
    public const int Effect_Realloc_Size = 3;
    public const int Effect_Max_Size = 20;

    /// <summary>
    /// Merge items get the largest pool, 25 created up front and growing by 5 up to 50.
    /// </summary>
    public const int MergeItem_Init_Size = 25;
    public const int MergeItem_Realloc_Size = 5;
    public const int MergeItem_Max_Size = 50;

    public const int Card_Init_Size = 5;
    public const int Card_Realloc_Size = 1;
    public const int Card_Max_Size = 20;

    public const int Score_Init_Size = 10;
    public const int Score_Realloc_Size = 5;
    public const int Score_Max_Size = 25;

    public const int MergeEffect_Init_Size = 3;
    public const int MergeEffect_Realloc_Size = 3;
    public const int MergeEffect_Max_Size = 10;

    public const int MergeStar_Init_Size = 3;
    public const int MergeStar_Realloc_Size = 3;
    public const int MergeStar_Max_Size = 10;

    /// <summary>
    /// Hammer pools start at 1 with a maximum of 2.
    /// </summary>
    public const int Hammer_Init_Size = 1;
    public const int Hammer_Realloc_Size = 1;
    public const int Hammer_Max_Size = 2;

    public const int Rainbow_Init_Size = 1;
    public const int Rainbow_Realloc_Size = 1;
    public const int Rainbow_Max_Size = 5;

    public const int Diamond_Init_Size = 1;
    public const int Diamond_Realloc_Size = 1;
    public const int Diamond_Max_Size = 5;

    public const int Eliminate_Init_Size = 5;
    public const int Eliminate_Realloc_Size = 5;
    public const int Eliminate_Max_Size = 20;
    #endregion


	#region    预制物体

    /// <summary>
    /// effectPreList holds the effect prefabs in load order. EffectPoolDic maps each effect id to
    /// the pool built from that prefab.
    /// </summary>
    public static List<GameObject> effectPreList = new List<GameObject>();
    public static Dictionary<int,BaseObjectPool> EffectPoolDic = new Dictionary<int,BaseObjectPool>();

	public static GameObject mergeItemPre;
    public static GameObject cardPre;
    public static GameObject scorePre;
    public static GameObject mergeEffectPre;
    public static GameObject mergeStarPre;
    public static GameObject hammerPre;
    public static GameObject rainbowPre;
    public static GameObject diamondPre;
    public static GameObject eliminatePre;

	#endregion



	#region    具体单位对象池


    /// <summary>
    /// Each pool field stays null until its Load method runs, and the Create/Recover methods check
    /// for that.
    /// </summary>
    public static BaseObjectPool MergeItemPool;
    public static BaseObjectPool CardPool;
    public static BaseObjectPool ScorePool;
    public static BaseObjectPool MergeEffectPool;
    public static BaseObjectPool MergeStarPool;
    public static BaseObjectPool HammerPool;
    public static BaseObjectPool RainbowPool;
    public static BaseObjectPool DiamondPool;
    public static BaseObjectPool EliminatePool;

    //生成对象池
    public static BaseObjectPool GeneratePool(GameObject _go, int _initSize, int _reallocSize, int _maxSize)
    {
        return new BaseObjectPool(_go, _initSize, _reallocSize, _maxSize);
    }

    /// <summary>
    /// Effect pools are loaded last. They depend on the effect table in GameStaticDataManager
    /// rather than on fixed resource names.
    /// </summary>
    public static void LoadAllPrefabs(){
        LoadMergeItemPrefabs();
        LoadCardPrefabs();
        LoadScorePrefabs();
        LoadMergeEffectPrefabs();
        LoadMergeStarPrefabs();
        LoadHammerPrefab();
        LoadRainbowPrefab();
        LoadDiamondPrefab();
        LoadEliminatePrefab();
        LoadEffectPrefabs();
    }

    /// <summary>
    /// Clears each effect pool and then forgets the effect prefabs and pools. The named pools and
    /// prefab fields are left untouched. LoadEffectPrefabs uses Dictionary.Add, so this must run
    /// before the effect pools are loaded again.
    /// </summary>
    public static void ClearAll(){
        effectPreList.Clear();
        foreach (int key in EffectPoolDic.Keys)
        {
            EffectPoolDic[key].ClearPool();
        }
        EffectPoolDic.Clear();
    }

    /// <summary>
    /// 加载数字堆Prefab
    /// </summary>
    private static void LoadMergeItemPrefabs(){
        string path = "Prefabs";
        string goName = "MergeItem";
        // Loads "Prefabs/MergeItem" and builds its pool straight away.
        mergeItemPre = Resources.Load<GameObject>(path + "/" + goName);
        MergeItemPool = GeneratePool(mergeItemPre, MergeItem_Init_Size, MergeItem_Realloc_Size, MergeItem_Max_Size);
    }

    /// <summary>
    /// 取出一个数字堆
    /// </summary>
    public static GameObject CreateMergeItem(Transform _parent){
        // Returns null before LoadAllPrefabs, so callers must handle a null result.
        if(MergeItemPool == null){
            return null;
        }
        GameObject go = MergeItemPool.CreateObject();
        // SetParent with one argument keeps the object's world position when it is moved under the
        // new parent.
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收数字堆
    /// </summary>
    public static void RecoverMergeItem(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (MergeItemPool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        // Detaching first means a pooled object is no longer under the parent it was used in, so
        // destroying that parent later does not take the pooled object with it.
        _go.transform.SetParent(null);
        MergeItemPool.DestroyObject(_go);
    }

    /// <summary>
    /// 加载数字牌Prefab
    /// </summary>
    private static void LoadCardPrefabs(){
        string path = "Prefabs";
        string goName = "Card";
        // Card pools grow one object at a time, up to 20.
        cardPre = Resources.Load<GameObject>(path + "/" + goName);
        CardPool = GeneratePool(cardPre, Card_Init_Size, Card_Realloc_Size, Card_Max_Size);
    }

    /// <summary>
    /// 取出一个数字牌
    /// </summary>
    public static GameObject CreateCard(Transform _parent){
        // Same null rule as the other Create methods: no pool means no card.
        if(CardPool == null){
            return null;
        }
        GameObject go = CardPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收数字牌
    /// </summary>
    public static void RecoverCard(GameObject _go){
        // A null object is ignored, and with no pool the card is destroyed instead of being kept.
        if (_go == null)
        {
            return;
        }
        if (CardPool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        _go.transform.SetParent(null);
        CardPool.DestroyObject(_go);
    }

    /// <summary>
    /// 加载分数预设
    /// </summary>
    private static void LoadScorePrefabs(){
        string path = "Prefabs";
        string goName = "MergeScore";
        // The score pool uses the "MergeScore" resource, not a file named after the field.
        scorePre = Resources.Load<GameObject>(path + "/" + goName);
        ScorePool = GeneratePool(scorePre, Score_Init_Size, Score_Realloc_Size, Score_Max_Size);
    }

    /// <summary>
    /// 取出一个分数
    /// </summary>
    public static GameObject CreateScore(Transform _parent){
        if(ScorePool == null){
            return null;
        }
        // Takes a score object from the pool and places it under the caller's transform.
        GameObject go = ScorePool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收分数
    /// </summary>
    public static void RecoverScore(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (ScorePool == null)
        {
            // Without a pool there is nowhere to return the object, so it is destroyed.
            GameObject.Destroy(_go);
            return;
        }
        _go.transform.SetParent(null);
        ScorePool.DestroyObject(_go);
    }

    /// <summary>
    /// 加载合并数字特效预设
    /// </summary>
    private static void LoadMergeEffectPrefabs(){
        string path = "Prefabs";
        string goName = "MergeEffect";
        mergeEffectPre = Resources.Load<GameObject>(path + "/" + goName);
        // The merge effect pool starts with 3 objects and caps at 10.
        MergeEffectPool = GeneratePool(mergeEffectPre, MergeEffect_Init_Size, MergeEffect_Realloc_Size, MergeEffect_Max_Size);
    }

    /// <summary>
    /// 取出数字合并特效
    /// </summary>
    public static GameObject CreateMergeEffect(Transform _parent){
        if(MergeEffectPool == null){
            return null;
        }
        // Takes a merge effect from the pool and parents it under the caller's transform.
        GameObject go = MergeEffectPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收数字合并特效
    /// </summary>
    public static void RecoverMergeEffect(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (MergeEffectPool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        // Detached before it is returned, like the other recovered objects.
        _go.transform.SetParent(null);
        MergeEffectPool.DestroyObject(_go);
    }

    
    /// <summary>
    /// 加载数字合并星星特效预设
    /// </summary>
    private static void LoadMergeStarPrefabs(){
        string path = "Prefabs";
        string goName = "MergeStar";
        mergeStarPre = Resources.Load<GameObject>(path + "/" + goName);
        // Star effects use the same 3/3/10 sizes as merge effects.
        MergeStarPool = GeneratePool(mergeStarPre, MergeStar_Init_Size, MergeStar_Realloc_Size, MergeStar_Max_Size);
    }

    /// <summary>
    /// 取出数字合并星星特效
    /// </summary>
    public static GameObject CreateMergeStar(Transform _parent){
        if(MergeStarPool == null){
            return null;
        }
        GameObject go = MergeStarPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收数字合并星星特效
    /// </summary>
    public static void RecoverMergeStar(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (MergeStarPool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        _go.transform.SetParent(null);
        // Returns the star effect to its pool after detaching it.
        MergeStarPool.DestroyObject(_go);
    }

    /// <summary>
    /// 加载铁锤预设
    /// </summary>
    private static void LoadHammerPrefab(){
        string path = "Prefabs";
        string goName = "Hammer";
        hammerPre = Resources.Load<GameObject>(path + "/" + goName);
        // Hammer pools start with 1 object and allow 2.
        HammerPool = GeneratePool(hammerPre, Hammer_Init_Size, Hammer_Realloc_Size, Hammer_Max_Size);
    }

    /// <summary>
    /// 取出铁锤
    /// </summary>
    public static GameObject CreateHammer(Transform _parent){
        if(HammerPool == null){
            return null;
        }
        // Takes a hammer from its pool and parents it under _parent.
        GameObject go = HammerPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收铁锤
    /// </summary>
    public static void RecoverHammer(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (HammerPool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        _go.transform.SetParent(null);
        // Returns the hammer to its pool.
        HammerPool.DestroyObject(_go);
    }

    
    /// <summary>
    /// 加载彩虹工具预设
    /// </summary>
    private static void LoadRainbowPrefab(){
        string path = "Prefabs";
        string goName = "Rainbow";
        rainbowPre = Resources.Load<GameObject>(path + "/" + goName);
        // Rainbow pools start with 1 object and allow up to 5.
        RainbowPool = GeneratePool(rainbowPre, Rainbow_Init_Size, Rainbow_Realloc_Size, Rainbow_Max_Size);
    }

    /// <summary>
    /// 取出彩虹工具
    /// </summary>
    public static GameObject CreateRainbow(Transform _parent){
        if(RainbowPool == null){
            return null;
        }
        // Takes a rainbow tool from its pool and parents it under _parent.
        GameObject go = RainbowPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收彩虹工具
    /// </summary>
    public static void RecoverRainbow(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (RainbowPool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        _go.transform.SetParent(null);
        // Returns the rainbow tool to its pool.
        RainbowPool.DestroyObject(_go);
    }

    /// <summary>
    /// 加载钻石预设
    /// </summary>
    private static void LoadDiamondPrefab(){
        string path = "Prefabs";
        string goName = "Diamond";
        diamondPre = Resources.Load<GameObject>(path + "/" + goName);
        // Diamond pools start with 1 object and allow up to 5.
        DiamondPool = GeneratePool(diamondPre, Diamond_Init_Size, Diamond_Realloc_Size, Diamond_Max_Size);
    }

    /// <summary>
    /// 取出钻石
    /// </summary>
    public static GameObject CreateDiamond(Transform _parent){
        if(DiamondPool == null){
            return null;
        }
        // Takes a diamond from its pool and parents it under _parent.
        GameObject go = DiamondPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收钻石
    /// </summary>
    public static void RecoverDiamond(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (DiamondPool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        _go.transform.SetParent(null);
        // Returns the diamond to its pool.
        DiamondPool.DestroyObject(_go);
    }

    /// <summary>
    /// 加载消除特效预设
    /// </summary>
    private static void LoadEliminatePrefab(){
        string path = "Prefabs";
        string goName = "EliminateEffect";
        // The eliminate pool loads the "EliminateEffect" resource with sizes 5/5/20.
        eliminatePre = Resources.Load<GameObject>(path + "/" + goName);
        EliminatePool = GeneratePool(eliminatePre, Eliminate_Init_Size, Eliminate_Realloc_Size, Eliminate_Max_Size);
    }

    /// <summary>
    /// 取出消除特效
    /// </summary>
    public static GameObject CreateEliminate(Transform _parent){
        if(EliminatePool == null){
            return null;
        }
        // Takes an eliminate effect from its pool and parents it under _parent.
        GameObject go = EliminatePool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收消除特效
    /// </summary>
    public static void RecoverEliminate(GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (EliminatePool == null)
        {
            GameObject.Destroy(_go);
            return;
        }
        _go.transform.SetParent(null);
        // Returns the eliminate effect to its pool.
        EliminatePool.DestroyObject(_go);
    }

    /// <summary>
    /// 加载并生成所有的特效对象池
    /// </summary>
    private static void LoadEffectPrefabs(){
        string path = string.Empty;
        string goName = string.Empty;

        // For each effect id, the prefab path is built as Path + "/" + Resource from the static
        // table. One pool is created per id, using the shared Effect sizes.
        foreach (int key in GameStaticDataManager.effectDataDic.Keys)
        {
            path = GameStaticDataManager.effectDataDic[key].Path;
            goName = GameStaticDataManager.effectDataDic[key].Resource;
            GameObject go = Resources.Load<GameObject>(path + "/" + goName);
            effectPreList.Add(go);
            // Dictionary.Add throws if the id is already present, which happens when effects are
            // loaded twice without ClearAll.
            EffectPoolDic.Add(key, GeneratePool(go, Effect_Init_Size, Effect_Realloc_Size, Effect_Max_Size));
        }
    }

    /// <summary>
    /// 取出一个特效物体
    /// </summary>
    public static GameObject CreateEffect(int _id, Transform _parent){
        // Returns null when no effect pools exist or when the id has no pool.
        if(EffectPoolDic == null || EffectPoolDic.Count <= 0 || !EffectPoolDic.ContainsKey(_id)){
            return null;
        }
        GameObject go = EffectPoolDic[_id].CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }

    /// <summary>
    /// 回收一个特效物体
    /// </summary>
    public static void RecoverEffect(int _id,GameObject _go){
        if (_go == null)
        {
            return;
        }
        if (EffectPoolDic == null || EffectPoolDic.Count <= 0 || !EffectPoolDic.ContainsKey(_id))
        {
            // An effect whose id has no pool is destroyed rather than left in the scene.
            GameObject.Destroy(_go);//以防万一
            return;
        }
        _go.transform.SetParent(null);
        EffectPoolDic[_id].DestroyObject(_go);
    }
    #endregion
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's parts, driven as the engine or a caller drives them.</summary>
public class PartTests
{
    static void Frames(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step(); }

    static string Saves() { return Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName; }

    /// <summary>A tappable rectangle on the UI canvas.</summary>
    static GameObject Ui(string name, Vector2 at, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        go.transform.SetParent(UIManager.Instance.normalRoot);
        go.transform.position = at;
        go.AddComponent<Image>();
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static StringWriter Console()
    {
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        return output;
    }

    [Fact]
    public void TablesLoadFromTheirResources()
    {
        if (Fresh.Outside(this)) return;
        Assert.Equal(50, GameDailyRewardLoad.LoadAll()[7].GetGoldCoins);
        GameShopData gems = GameShopDataLoad.LoadAll().Values.Single(d => d.GoodsId == GameStaticData.ShopItem02);
        Assert.Equal(new[] { GameStaticData.ShopItemDiamond02 }, gems.Product);
        Assert.Equal(1.99f, gems.ProductPrice);
        Dictionary<int, AudioData> audio = AudioDataLoad.LoadAll();
        Assert.Equal(new[] { 1 }, audio.Values.Where(a => a.Index == 1).Select(a => a.ID));
        Assert.Equal("Merge", audio[SoundManage.Merge].Resource);
        Assert.Equal("EliminateEffect", EffectDataLoad.LoadAll()[1].Resource);
        CheckpointData level = CheckpointDataLoad.LoadAll()[1];
        Assert.Equal(new[] { 1, 2, 3 }, level.ColorList);
        Assert.Equal(7.5f, level.SpeedEnd05);
        Assert.Equal(new[] { 1, 2 }, CreateZombieDataLoad.LoadAll()[1].Zombie);
    }

    [Fact]
    public void SaveManagerKeepsEveryKindOfData()
    {
        if (Fresh.Outside(this)) return;
        Saves();
        GamePlayerPrefsManager prefs = Singleton<GamePlayerPrefsManager>.Instance;
        prefs.Init();
        Assert.Equal(1, prefs.GetIntData(GamePlayerPrefsManager.SoundOpen));
        prefs.SaveData("PlayerToken", 7);
        prefs.SaveData("Volume", 0.5f);
        prefs.SaveData("TokenReward", "later");
        prefs.SaveSkinData(new List<int> { 1, 3 });
        prefs.SaveShopData("gems1");
        prefs.SaveSignInData("then", 3);
        prefs.SaveSingleSignInData("2", 4);
        prefs.SaveTasksData("5", 9);
        prefs.SaveMergeNumberInfo(new List<List<int>> { new List<int> { 1, 2 }, new List<int> { 3 } });
        prefs.SaveCardNumberInfo(new List<int> { 1, -1 });
        prefs.SaveDiamondInfo(new List<DiamondMergeData> { new DiamondMergeData { ColumnIndex = 4, LineIndex = 1 } });
        prefs.DelectData("Volume");

        GamePlayerPrefsManager again = new GamePlayerPrefsManager();
        again.Init();
        Assert.Equal(7, again.GetIntData("PlayerToken"));
        Assert.Equal(0, again.GetFloatData("Volume"));
        Assert.Equal("later", again.GetStringData("TokenReward"));
        Assert.Equal(new[] { 1, 3 }, again.GetSkinsData());
        Assert.Equal(1, again.GetShopGoodsData("gems1"));
        again.GetSignInData(out string time, out int count);
        Assert.Equal(("then", 3), (time, count));
        Assert.Equal(4, again.GetSingleSignInData("2"));
        Assert.Equal(9, again.GetTaskData("5"));
        Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3 } }, again.GetMergeNumberInfo().Select(c => c.ToArray()));
        Assert.Equal(new[] { 1, -1 }, again.GetCardNumberInfo());
        Assert.Equal((4, 1), again.GetDiamondMergeData().Select(d => (d.ColumnIndex, d.LineIndex)).Single());
    }

    [Fact]
    public void PoolsTimersAndEntitiesRecycle()
    {
        if (Fresh.Outside(this)) return;
        BaseObjectPool pool = new BaseObjectPool(Resources.Load<GameObject>("Prefabs/Hammer"), 1, 2, 5);
        GameObject first = pool.CreateObject(), second = pool.CreateObject();
        Assert.True(first.activeSelf && second.activeSelf);
        pool.DestroyObject(first);
        Assert.False(first.activeSelf);
        pool.CreateObject();
        Assert.Same(first, pool.CreateObject());
        pool.DestroyObject(second);
        pool.ClearPool();
        Assert.True(second == null);
        Assert.False(first == null);

        int fired = 0;
        TimeReckonManager timers = Singletion<TimeReckonManager>.Instance;
        timers.CreateTimeReckon("Once", first).StartTimerForSecond(0.5f, () => fired += 1);
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 10);
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 100);
        timers.CreateTimeReckon(first).StartTimerForSecond(0.5f, () => fired += 1000);
        timers.ClearTimeReckon();
        timers.CreateTimeReckon("Once", first).StartTimerForSecond(0.5f, () => fired += 1);
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 10);
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 100);
        Frames(0.4f);
        Assert.Equal(0, fired);
        Assert.NotNull(timers.GetTimeReckonBaseName("Again"));
        Frames(0.2f);
        Assert.Equal(101, fired);
        Assert.Null(timers.GetTimeReckonBaseName("Again"));

        GamePoolManager.LoadAllPrefabs();
        Transform board = new GameObject("Board").transform;
        MergeItemCtrl tile = Singletion<GameEntityManager>.Instance.CreateMergeItem(board, 3, board);
        CardCtrl card = Singletion<GameEntityManager>.Instance.CreateCard(board, -2);
        Assert.Equal("Num_03", tile.gameobject.GetComponent<Image>().sprite.name);
        Assert.Equal("Num_-2", card.gameobject.GetComponent<Image>().sprite.name);
        GameObject tileObject = tile.gameobject;
        Singletion<GameEntityManager>.Instance.ClearEntity();
        Assert.Equal(0, board.childCount);
        Assert.False(tileObject.activeSelf);
        Assert.Null(tileObject.transform.parent);
    }

    [Fact]
    public void UiAnimatorsPlayTheirNamedAnimations()
    {
        if (Fresh.Outside(this)) return;
        GameObject go = new GameObject("Animated");
        go.AddComponent<RectTransform>();
        UIAnimator animator = go.AddComponent<UIAnimator>();
        animator.DataList.Add(new UIAnimatorData { AnimatorName = "Grow", AnimationTime = 0.5f, InfoList = {
            new UIAnimatorInfo { targetType = UIAnimatorInfo.AniTargetType.parent, aniType = UIAnimatorInfo.AniType.Scale, AniTime = 0.5f, StartScale = Vector3.one, EndScale = Vector3.one * 3 } } });
        bool grown = false, unknown = false;
        animator.RunAnimation("Missing", () => unknown = true);
        Assert.True(unknown);
        animator.RunAnimation("Grow", () => grown = true);
        Frames(0.25f);
        Assert.False(grown);
        Assert.InRange(go.transform.localScale.x, 1.5f, 2.9f);
        Frames(0.3f);
        Assert.True(grown);
        Assert.Equal(Vector3.one * 3, go.transform.localScale);

        UITriggerAnimator page = go.AddComponent<UITriggerAnimator>();
        CanvasGroup group = go.AddComponent<CanvasGroup>();
        page.DataList.Add(new UIEDAnimatorData { aniType = UIEDAnimatorData.AniType.Disable, AnimationTime = 0.2f, InfoList = {
            new UIAnimatorInfo { targetType = UIAnimatorInfo.AniTargetType.Self, aniType = UIAnimatorInfo.AniType.Fade, delayTime = 0.1f, AniTime = 0.1f, StartFade = 1, EndFade = 0 } } });
        bool hidden = false;
        page.RunAnimation(UIEDAnimatorData.AniType.Disable, () => hidden = true);
        Frames(0.1f);
        Assert.Equal(1, group.alpha);
        Frames(0.15f);
        Assert.Equal(0, group.alpha);
        Assert.True(hidden);

        GameObject window = new GameObject("Window");
        GameObject mask = new GameObject("Mask");
        mask.transform.SetParent(window.transform);
        Image shade = mask.AddComponent<Image>();
        window.AddComponent<UIWindowOpenAnimation>().PlayOpenAnimation();
        Assert.Equal(0, window.transform.localScale.x);
        Frames(0.3f);
        Assert.Equal(Vector3.one, window.transform.localScale);
        Assert.Equal(0, shade.color.a, 3);
        Frames(0.25f);
        Assert.Equal(0.647f, shade.color.a, 3);

        GameObject product = new GameObject("Product");
        product.AddComponent<RectTransform>();
        product.AddComponent<UIFactoryProductEffect>();
        Frames(0.5f + 0.8f);
        Assert.Equal(new Vector3(169, 145), ((RectTransform)product.transform).anchoredPosition3D);
        Frames(0.8f);
        Assert.Equal(new Vector3(169, 175), ((RectTransform)product.transform).anchoredPosition3D);
        Frames(0.8f);
        Assert.Equal(new Vector3(169, 145), ((RectTransform)product.transform).anchoredPosition3D);
    }
}

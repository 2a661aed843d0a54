/*
 * Drives the game's parts directly, without a save or the menu, as the engine or a caller would.
 * Time moves only through Engine.Step, and Frames turns seconds into steps at 60 a second, so
 * every timed assert is a frame count. Ui builds tappable images under UIManager's normal root, so
 * Engine.Press and Release at their position reach them. Console swaps standard output for a
 * writer so printed lines can be checked. Tests that need tables or prefabs load them first
 * through GameStaticDataManager and GamePoolManager.
 */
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
    /// <summary>
    /// Rounds seconds times 60 to a frame count: 0.4 s is 24 steps, 0.25 s is 15, and 0.5 + 0.8 s
    /// is 78.
    /// </summary>
    static void Frames(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step(); }

    /// <summary>
    /// Gives the test its own new folder as Application.persistentDataPath and returns that path.
    /// </summary>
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
        // The asserts read known rows by key, such as day 7 giving 50 coins, which the daily
        // reward page also shows as +50.
        Assert.Equal(50, GameDailyRewardLoad.LoadAll()[7].GetGoldCoins);
        GameShopData gems = GameShopDataLoad.LoadAll().Values.Single(d => d.GoodsId == GameStaticData.ShopItem02);
        Assert.Equal(new[] { GameStaticData.ShopItemDiamond02 }, gems.Product);
        Assert.Equal(1.99f, gems.ProductPrice);
        Dictionary<int, AudioData> audio = AudioDataLoad.LoadAll();
        // Exactly one audio row has Index 1, and its ID is 1.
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
        // In a new save folder, Init is expected to start SoundOpen at 1.
        Saves();
        GamePlayerPrefsManager prefs = Singleton<GamePlayerPrefsManager>.Instance;
        prefs.Init();
        Assert.Equal(1, prefs.GetIntData(GamePlayerPrefsManager.SoundOpen));
        prefs.SaveData("PlayerToken", 7);
        prefs.SaveData("Volume", 0.5f);
        prefs.SaveData("TokenReward", "later");
        prefs.SaveSkinData(new List<int> { 1, 3 });
        // Saving the same goods id twice is counted, so it reads back as 2.
        prefs.SaveShopData("gems1");
        prefs.SaveShopData("gems1");
        prefs.SaveSignInData("then", 3);
        prefs.SaveSingleSignInData("2", 4);
        prefs.SaveTasksData("5", 9);
        prefs.SaveMergeNumberInfo(new List<List<int>> { new List<int> { 1, 2 }, new List<int> { 3 } });
        prefs.SaveCardNumberInfo(new List<int> { 1, -1 });
        prefs.SaveDiamondInfo(new List<DiamondMergeData> { new DiamondMergeData { ColumnIndex = 4, LineIndex = 1 } });
        // Deleting Volume makes its float read back as 0 after reload.
        prefs.DelectData("Volume");

        // A separately built instance must read every kind of value back after its own Init, so
        // each save survives a fresh load.
        GamePlayerPrefsManager again = new GamePlayerPrefsManager();
        again.Init();
        Assert.Equal(7, again.GetIntData("PlayerToken"));
        Assert.Equal(0, again.GetFloatData("Volume"));
        Assert.Equal("later", again.GetStringData("TokenReward"));
        Assert.Equal(new[] { 1, 3 }, again.GetSkinsData());
        Assert.Equal(2, again.GetShopGoodsData("gems1"));
        again.GetSignInData(out string time, out int count);
        Assert.Equal(("then", 3), (time, count));
        Assert.Equal(4, again.GetSingleSignInData("2"));
        Assert.Equal(9, again.GetTaskData("5"));
        Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3 } }, again.GetMergeNumberInfo().Select(c => c.ToArray()));
        Assert.Equal(new[] { 1, -1 }, again.GetCardNumberInfo());
        Assert.Equal((4, 1), again.GetDiamondMergeData().Select(d => (d.ColumnIndex, d.LineIndex)).Single());

        // Saving an empty merge list is expected to leave the card list intact on the next load.
        again.SaveMergeNumberInfo(new List<List<int>>());
        GamePlayerPrefsManager emptied = new GamePlayerPrefsManager();
        emptied.Init();
        Assert.Equal(new[] { 1, -1 }, emptied.GetCardNumberInfo());
    }

    [Fact]
    public void PoolsTimersAndEntitiesRecycle()
    {
        if (Fresh.Outside(this)) return;
        // The pool is built from the Hammer prefab, and each object it hands out is active.
        BaseObjectPool pool = new BaseObjectPool(Resources.Load<GameObject>("Prefabs/Hammer"), 1, 2, 5);
        GameObject first = pool.CreateObject(), second = pool.CreateObject();
        Assert.True(first.activeSelf && second.activeSelf);
        pool.DestroyObject(first);
        Assert.False(first.activeSelf);
        pool.CreateObject();
        // The first create after returning first gives some other object, and the next create
        // gives first back.
        Assert.Same(first, pool.CreateObject());
        pool.DestroyObject(second);
        // ClearPool destroys the object left in the pool (second) but not the one handed out
        // (first); Unity's == null reports destroyed objects as null.
        pool.ClearPool();
        Assert.True(second == null);
        Assert.False(first == null);

        int fired = 0;
        TimeReckonManager timers = Singletion<TimeReckonManager>.Instance;
        timers.CreateTimeReckon("Once", first).StartTimerForSecond(0.5f, () => fired += 1);
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 10);
        // A repeated name replaces the earlier timer, so of the 10 and 100 callbacks only 100 can
        // fire.
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 100);
        timers.CreateTimeReckon(first).StartTimerForSecond(0.5f, () => fired += 1000);
        // Clearing drops every timer made so far, including the unnamed one; otherwise the later
        // total would include 1000 and a second 101.
        timers.ClearTimeReckon();
        timers.CreateTimeReckon("Once", first).StartTimerForSecond(0.5f, () => fired += 1);
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 10);
        timers.CreateTimeReckon("Again", first).StartTimerForSecond(0.5f, () => fired += 100);
        // 24 frames fall short of 0.5 s, so nothing fires; 12 more pass it, giving 1 + 100 = 101,
        // and a finished timer can no longer be found by name.
        Frames(0.4f);
        Assert.Equal(0, fired);
        Assert.NotNull(timers.GetTimeReckonBaseName("Again"));
        Frames(0.2f);
        Assert.Equal(101, fired);
        Assert.Null(timers.GetTimeReckonBaseName("Again"));

        GameStaticDataManager.LoadData();
        // Tables and prefabs must be loaded before the effect and entity factories are used.
        GamePoolManager.LoadAllPrefabs();
        Transform board = new GameObject("Board").transform;
        Assert.NotNull(GamePoolManager.CreateEffect(2, null));
        MergeItemCtrl tile = Singletion<GameEntityManager>.Instance.CreateMergeItem(board, 3, board);
        CardCtrl card = Singletion<GameEntityManager>.Instance.CreateCard(board, -2);
        // Tiles and cards draw their number as a sprite named Num_ followed by it, as in Num_03
        // for 3 and Num_-2 for -2.
        Assert.Equal("Num_03", tile.gameobject.GetComponent<Image>().sprite.name);
        Assert.Equal("Num_-2", card.gameobject.GetComponent<Image>().sprite.name);
        GameObject tileObject = tile.gameobject;
        // ClearEntity takes every entity off the board, deactivating and unparenting it.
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
        // Grow scales from 1 to 3 over 0.5 s; the asserts read the animator object's own scale.
        animator.DataList.Add(new UIAnimatorData { AnimatorName = "Grow", AnimationTime = 0.5f, InfoList = {
            new UIAnimatorInfo { targetType = UIAnimatorInfo.AniTargetType.parent, aniType = UIAnimatorInfo.AniType.Scale, AniTime = 0.5f, StartScale = Vector3.one, EndScale = Vector3.one * 3 } } });
        bool grown = false, unknown = false;
        // An unknown animation name runs the callback at once.
        animator.RunAnimation("Missing", () => unknown = true);
        Assert.True(unknown);
        animator.RunAnimation("Grow", () => grown = true);
        // At 15 frames, halfway through, the scale lies between 1.5 and 2.9 with no callback yet;
        // 18 more frames end it at exactly 3.
        Frames(0.25f);
        Assert.False(grown);
        Assert.InRange(go.transform.localScale.x, 1.5f, 2.9f);
        Frames(0.3f);
        Assert.True(grown);
        Assert.Equal(Vector3.one * 3, go.transform.localScale);

        UITriggerAnimator page = go.AddComponent<UITriggerAnimator>();
        CanvasGroup group = go.AddComponent<CanvasGroup>();
        // The Disable animation fades the CanvasGroup from 1 to 0 over 0.1 s after a 0.1 s delay.
        page.DataList.Add(new UIEDAnimatorData { aniType = UIEDAnimatorData.AniType.Disable, AnimationTime = 0.2f, InfoList = {
            new UIAnimatorInfo { targetType = UIAnimatorInfo.AniTargetType.Self, aniType = UIAnimatorInfo.AniType.Fade, delayTime = 0.1f, AniTime = 0.1f, StartFade = 1, EndFade = 0 } } });
        bool hidden = false;
        page.RunAnimation(UIEDAnimatorData.AniType.Disable, () => hidden = true);
        // After 6 frames the delay has only just ended and alpha is still 1; 9 more reach 0 and
        // run the callback.
        Frames(0.1f);
        Assert.Equal(1, group.alpha);
        Frames(0.15f);
        Assert.Equal(0, group.alpha);
        Assert.True(hidden);

        GameObject window = new GameObject("Window");
        GameObject mask = new GameObject("Mask");
        mask.transform.SetParent(window.transform);
        Image shade = mask.AddComponent<Image>();
        // Opening sets the window's scale to 0 and grows it to 1 within 18 frames while the child
        // Mask image stays clear; 15 more frames bring its alpha to 0.647.
        window.AddComponent<UIWindowOpenAnimation>().PlayOpenAnimation();
        Assert.Equal(0, window.transform.localScale.x);
        Frames(0.3f);
        Assert.Equal(Vector3.one, window.transform.localScale);
        Assert.Equal(0, shade.color.a, 3);
        Frames(0.25f);
        Assert.Equal(0.647f, shade.color.a, 3);

        GameObject product = new GameObject("Product");
        product.AddComponent<RectTransform>();
        // The product effect starts on its own when added: after 0.5 s plus one 0.8 s leg it is at
        // y 145, then it moves between 175 and 145 every 0.8 s.
        product.AddComponent<UIFactoryProductEffect>();
        Frames(0.5f + 0.8f);
        Assert.Equal(new Vector3(169, 145), ((RectTransform)product.transform).anchoredPosition3D);
        Frames(0.8f);
        Assert.Equal(new Vector3(169, 175), ((RectTransform)product.transform).anchoredPosition3D);
        Frames(0.8f);
        Assert.Equal(new Vector3(169, 145), ((RectTransform)product.transform).anchoredPosition3D);
    }

    [Fact]
    public void UiComponentsAnswerThePointer()
    {
        if (Fresh.Outside(this)) return;
        StringWriter printed = Console();
        // A press and release on the link prints a line tagged [url] with its Url.
        Ui("Link", new Vector2(-300, 0), typeof(UIOpenURL)).GetComponent<UIOpenURL>().Url = "https://example.org";
        Engine.Press(new Vector2(-300, 0));
        Engine.Release(new Vector2(-300, 0));
        Assert.Contains("[url] https://example.org", printed.ToString());

        // The passer overlaps the link, sitting 20 units above it, so its press and release reach
        // the link beneath and print a second [url].
        Ui("Passer", new Vector2(-300, 20), typeof(UIEventPasser));
        Engine.Press(new Vector2(-300, 20));
        Engine.Release(new Vector2(-300, 20));
        Assert.Equal(2, printed.ToString().Split("[url]").Length - 1);

        // The hide component deactivates its object on press, before any release.
        GameObject hide = Ui("Hide", new Vector2(300, 0), typeof(UIDownHide));
        Engine.Press(new Vector2(300, 0));
        Assert.False(hide.activeSelf);
        Engine.Release(new Vector2(300, 0));

        GameObject touch = Ui("Touch", new Vector2(0, 300), typeof(UISamsungTouch));
        int touches = 0;
        touch.GetComponent<UISamsungTouch>().SetTouchCallback(() => touches++);
        Engine.Press(new Vector2(0, 300));
        Engine.Release(new Vector2(0, 300));
        Engine.Press(new Vector2(0, 300));
        // The second release is one unit off its press, and only one touch is counted.
        Engine.Release(new Vector2(0, 301));
        Assert.Equal(1, touches);

        GameObject switcher = Ui("Switch", new Vector2(0, -300));
        Image shown = new GameObject("Icon").AddComponent<Image>();
        shown.transform.SetParent(switcher.transform);
        UISpritesSwitch sprites = switcher.AddComponent<UISpritesSwitch>();
        // The first three sprites of the number set are used; after one step the child image shows
        // the first, Num_+1.
        sprites.Sprites = Resources.LoadAll<Sprite>("Sprites/Box/Tile_Number").Take(3).ToList();
        int state = -1;
        sprites.pointerCallback = s => state = s;
        Engine.Step();
        Assert.Equal("Num_+1", shown.sprite.name);
        // Four taps cycle the three sprites and wrap, from index 0 through 1, 2, 0 to 1, leaving
        // state 1 and Num_+2.
        for (int i = 0; i < 4; i++) { Engine.Press(new Vector2(0, -300)); Engine.Release(new Vector2(0, -300)); }
        Assert.Equal((1, "Num_+2"), (state, shown.sprite.name));

        GameObject dragged = Ui("Drag", new Vector2(300, -300), typeof(DrawCompoment), typeof(DragComponent));
        List<float> turns = new List<float>();
        List<string> steps = new List<string>();
        dragged.GetComponent<DrawCompoment>().OnAngleChangle = turns.Add;
        // Over press, two moves and release, the test expects angle reports 0, 8, 0 and the drag
        // callbacks down, drag, drag, up in that order.
        dragged.GetComponent<DragComponent>().SetEventDataAction(e => steps.Add("drag"), e => steps.Add("down"), e => steps.Add("up"));
        Engine.Press(new Vector2(300, -300));
        Engine.Move(new Vector2(312, -300));
        Engine.Move(new Vector2(320, -290));
        Engine.Release(new Vector2(320, -290));
        Assert.Equal(new[] { 0f, 8f, 0f }, turns);
        Assert.Equal(new[] { "down", "drag", "drag", "up" }, steps);
    }

    [Fact]
    public void UiComponentsTurnListAndConvertColours()
    {
        if (Fresh.Outside(this)) return;
        GameObject spinner = new GameObject("Spinner");
        // The rotators turn by their rate each second, so 60 frames give the spinner 90 degrees
        // and the circle 30.
        spinner.AddComponent<UISelfRotate>().angle = new Vector3(0, 0, 90);
        CircleRotate circle = new GameObject("Circle").AddComponent<CircleRotate>();
        // _speed is private, so the test sets it by reflection.
        typeof(CircleRotate).GetField("_speed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(circle, 30f);
        Frames(1);
        Assert.Equal(90, spinner.transform.localEulerAngles.z, 3);
        Assert.Equal(30, circle.transform.localEulerAngles.z, 3);

        GameObject template = new GameObject("Item");
        Transform content = new GameObject("Content").transform;
        UICommonList list = new GameObject("List").AddComponent<UICommonList>();
        list.item = template;
        list.parent = content;
        // The list hides its template on its first step.
        Engine.Step();
        Assert.False(template.activeSelf);
        // CreateItem clones the template under parent, names it with the index appended, activates
        // it and adds the requested component.
        Transform made = list.CreateItem<UIDownHide>(3);
        Assert.Equal(("Item(Clone)3", content), (made.name, made.parent));
        Assert.True(made.gameObject.activeSelf);
        Assert.NotNull(made.GetComponent<UIDownHide>());

        // The hex is RRGGBBAA; alpha 0.5 is written as 80 and reads back as 128/255, about 0.502.
        Assert.Equal("FF000080", ColorTool.ColorToHex(new Color(1, 0, 0, 0.5f)));
        Color back = ColorTool.HexToColor("FF000080");
        Assert.Equal((1f, 0f, 0.502f), (back.r, back.b, (float)Math.Round(back.a, 3)));
        // ValueToColor takes channels from 0 to 255, so 128 gives about 0.502, and alpha is 1 when
        // no arguments are given.
        Assert.Equal(0.502f, ColorTool.ValueToColor(255, 128, 0).g, 3);
        Assert.Equal(1, ColorTool.ValueToColor().a);
    }

    /// <summary>
    /// Records each collision and trigger call the components forward to it; its trigger-adding and
    /// removing members do nothing.
    /// </summary>
    class Contacts : ICollisionCtrl, ITriggerCtrl
    {
        public readonly List<string> seen = new List<string>();
        public void OnCollisionEnter(Collision c) { seen.Add("enter " + c.gameObject.name); }
        public void OnCollisionStay(Collision c) { seen.Add("stay " + c.gameObject.name); }
        public void OnCollisionExit(Collision c) { seen.Add("exit " + c.gameObject.name); }
        public T AddTriggerComponent<T>(ITriggerCtrl ctrl, string tag, string box) where T : BoxTriggerComponent { return null; }
        public T AddTriggerComponent<T>(ITriggerCtrl ctrl, string tag, string box, Vector3 lwh) where T : BoxTriggerComponent { return null; }
        public void RemoveComponent<T>() where T : BoxTriggerComponent { }
        public void OnTriggerEnter(Collider other, BoxTriggerComponent comp) { seen.Add("in " + comp.name); }
        public void OnTriggerStay(Collider other, BoxTriggerComponent comp) { seen.Add("still " + comp.name); }
        public void OnTriggerExit(Collider other, BoxTriggerComponent comp) { seen.Add("out " + comp.name); }
    }

    [Fact]
    public void PhysicsComponentsForwardContactsWithTheirKindToTheController()
    {
        if (Fresh.Outside(this)) return;
        Contacts ctrl = new Contacts();
        BoxCollisionComponent box = new GameObject("Box").AddComponent<BoxCollisionComponent>();
        GameObject wall = new GameObject("Wall"), air = new GameObject("Air");
        wall.AddComponent<BoxCollisionComponent>();
        // A message sent before SetCtrl records nothing; after it, only contacts with an object
        // that has a BoxCollisionComponent, Wall but not Air, are forwarded.
        box.SendMessage("OnCollisionEnter", new Collision(wall));
        box.SetCtrl(ctrl);
        foreach (string message in new[] { "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit" })
        {
            box.SendMessage(message, new Collision(wall));
            box.SendMessage(message, new Collision(air));
        }
        Assert.Equal(new[] { "enter Wall", "stay Wall", "exit Wall" }, ctrl.seen);

        ctrl.seen.Clear();
        BoxTriggerComponent trigger = new GameObject("Trigger").AddComponent<BoxTriggerComponent>();
        trigger.SetCtrl(ctrl);
        trigger.SetLwh(new Vector3(1, 2, 3));
        Collider gate = new GameObject("Gate").AddComponent<Collider>(), open = new GameObject("Open").AddComponent<Collider>();
        // Only Gate has a BoxTriggerComponent, so only its contacts are forwarded, and the
        // component passed along is Gate's own.
        gate.gameObject.AddComponent<BoxTriggerComponent>();
        foreach (string message in new[] { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" })
        {
            trigger.SendMessage(message, gate);
            trigger.SendMessage(message, open);
        }
        Assert.Equal(new[] { "in Gate", "still Gate", "out Gate" }, ctrl.seen);
        // The size given to SetLwh reads back unchanged through GetLwh.
        Assert.Equal(new Vector3(1, 2, 3), trigger.GetLwh);
    }

    [Fact]
    public void BulletFliesUntilItLeavesTheFieldAndDisplayShowsItsTextureAndMesh()
    {
        if (Fresh.Outside(this)) return;
        DragonBones.UnityArmatureComponent armature = DragonBones.UnityFactory.factory.BuildArmatureComponent("bullet");
        armature.animation.timeScale = 2;
        Bullet bullet = armature.gameObject.AddComponent<Bullet>();
        // Init with an angle of pi/2 turns the bullet to -90 degrees and plays idle.
        bullet.Init("fire", (float)Math.PI / 2, 1);
        Assert.Equal("idle", armature.armature.animation.lastAnimationName);
        Assert.Equal(-90, bullet.transform.localEulerAngles.z, 3);
        DragonBones.UnityArmatureComponent effect = DragonBones.UnityFactory.factory.BuildArmatureComponent("fire");
        Engine.Step();
        // Each step moves the bullet 2 down in local y; after four steps, at -8, the armature is
        // gone and the bullet stops there.
        Assert.Equal(-2, bullet.transform.localPosition.y, 3);
        Engine.Step();
        Engine.Step();
        Engine.Step();
        Assert.Null(armature.armature);
        Assert.Equal(-8, bullet.transform.localPosition.y, 3);
        Engine.Step();
        Assert.Equal(-8, bullet.transform.localPosition.y, 3);

        GameObject shown = new GameObject("Display");
        DragonBones.UnityUGUIDisplay display = shown.AddComponent<DragonBones.UnityUGUIDisplay>();
        Assert.IsType<RectTransform>(shown.transform);
        Texture2D own = new Texture2D(4, 4), fromMaterial = new Texture2D(8, 8);
        display.material.mainTexture = fromMaterial;
        // With no texture of its own, the display uses its material's main texture, and setting
        // texture takes over.
        Assert.Same(fromMaterial, display.mainTexture);
        display.texture = own;
        Assert.Same(own, display.mainTexture);
        Mesh mesh = new Mesh();
        display.sharedMesh = mesh;
        Engine.Step();
        // The shared mesh reaches the canvas renderer on the next step, and a PreRender rebuild
        // leaves it empty while culled and sets it again once not.
        Assert.Same(mesh, display.canvasRenderer.GetMesh());
        display.canvasRenderer.SetMesh(null);
        display.canvasRenderer.cull = true;
        display.Rebuild(UnityEngine.UI.CanvasUpdate.PreRender);
        Assert.Null(display.canvasRenderer.GetMesh());
        display.canvasRenderer.cull = false;
        display.Rebuild(UnityEngine.UI.CanvasUpdate.PreRender);
        Assert.Same(mesh, display.canvasRenderer.GetMesh());
    }

    class Task : BaseTask
    {
        /// <summary>
        /// The done count goes to the base, and count is set, so 3 of 4 gives a share of 0.75.
        /// </summary>
        public Task(int done, int of) : base(done) { count = of; }
    }

    [Fact]
    public void TaskShareAndOneKeptSetOfObjects()
    {
        if (Fresh.Outside(this)) return;
        Task task = new Task(3, 4);
        Assert.Equal(0.75f, task.GetCompleteProportion);
        Assert.False(task.isComplete);
        // A share below 1 leaves isComplete false until TaskComplete sets it.
        task.TaskComplete();
        Assert.True(task.isComplete);

        GameObject music = new GameObject("Music"), copy = new GameObject("Music copy");
        GameObject first = new GameObject("Keeper"), second = new GameObject("Keeper");
        // The keepers start inactive so their lists are set before activation. Of the two
        // alike-named keepers, the first keeps music and the second's copy is destroyed.
        first.SetActive(false);
        second.SetActive(false);
        first.AddComponent<DontDestroy>().DontDestroyObjects = new[] { music };
        second.AddComponent<DontDestroy>().DontDestroyObjects = new[] { copy };
        first.SetActive(true);
        second.SetActive(true);
        Assert.False(music == null);
        Assert.True(copy == null);
    }
}

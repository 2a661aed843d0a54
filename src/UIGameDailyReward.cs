/*
 * Daily sign-in page. Awake labels each reward slot under Content from the static daily reward
 * table and maps day number to slot. Start marks the days before today's cycle day as claimed, and
 * the button claims today. BaseUIPage's data holds the sign-in count, and both methods turn it
 * into a day from 1 to 7.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameDailyReward : BaseUIPage 
{
    private Button getBtn;
    private Transform content;
    private Transform goldPos;

    /// <summary>
    /// Keyed by each table row's Days value; Add throws if two rows share the same Days value.
    /// </summary>
    private Dictionary<int, Transform> dayDic = new Dictionary<int, Transform>();

    public UIGameDailyReward() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameDailyReward";
    }

    protected override void Awake()
    {
        // Find
        getBtn = transform.Find("Button").GetComponent<Button>();
        content = transform.Find("Content");
        goldPos = transform.Find("GoldPos");

        // AddListener
        getBtn.onClick.AddListener(() =>
        {
            // data is the sign-in count, turned into a day of the week's cycle: 1..7 give days 1..7,
            // 8 gives day 1 again and 9 day 2. The key must exist in dayDic or the lookup throws.
            int curD = ((int)this.data - 1) % 7 + 1;
            dayDic[curD].Find("Static_Image").SetActive(true);
            // 记录
            Singleton<GamePlayerPrefsManager>.Instance.SaveSignInData(System.DateTime.Now.ToString(), (int)this.data);
            // 领取金币
            int t = GameData.GameToken;
            // Claiming saves the time and count, adds the day's coins to the balance and saves the
            // balance. t keeps the balance from before the reward, and after a 0.2 s timer it is
            // handed to SetCurToken.
            GameData.GameToken += GameStaticDataManager.GetDailyRewardBaseDays(curD).GetGoldCoins;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);

            TimeReckon tTR = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
            tTR.StartTimerForSecond(0.2f, () => 
            {
                Singletion<GameManager>.Instance.SetCurToken(t);
            });
        });

        foreach (var item in GameStaticDataManager.dailyRewardDataDic.Values) 
        {
            // Slots are picked by child index ID - 1, so the row with ID 1 fills the first child
            // of Content.
            var t = content.GetChild(item.ID - 1);
            t.Find("Static_Text").GetComponent<Text>().text = string.Format("{0} Day", item.Days);
            t.Find("Text_Coins").GetComponent<Text>().text = string.Format("+{0}", item.GetGoldCoins);
            dayDic.Add(item.Days, t);
        }
    }

    protected override void Start()
    {
        foreach (var item in dayDic.Values)
        {
            item.Find("Static_Image").SetActive(false);
        }

        // 设置
        int curD = ((int)this.data - 1) % 7 + 1;
        // Example: data 10 gives curD 3, so days 1 and 2 show their stamp and day 3 waits for the
        // button.
        for (int index = 1; index < curD; index++)
        {
            dayDic[index].Find("Static_Image").SetActive(true);  
        }

        if (GameLogic.isDebug)
            return;
        PlatformUtil.Instance().OnCloseElect();
    }
}

/*
 * New high score popup. Start plays the level-up sound and shows GameData.MaxGameScore, then runs
 * Enable and waits DelayTimes seconds. It then runs Disable, enters the Over state and closes
 * itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameNewRecord : BaseUIPage
{
    public const float DelayTimes = 3f;
    public Text scorelText;

    public UIGameNewRecord() : base(UIPageType.PopUp, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameNewRecord";
    }

    protected override void Awake()
    {
        base.Awake();

        // Find
        scorelText = transform.Find("Text/Text_Score").GetComponent<Text>();
    }

    protected override void Start()
    {
        base.Start();

        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.LevelUp);
        scorelText.text = GameData.MaxGameScore.ToString();
        RunAnimation(gameobject, "Enable", () => 
        {
            TimeReckon tTR = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
            tTR.StartTimerForSecond(DelayTimes, () => 
            {
                RunAnimation(gameobject, "Disable", () => 
                {
                    // This popup moves the game on: once Disable finishes, the Over state is
                    // entered before the page closes.
                    GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
                    UIManager.Instance.ClosePage<UIGameNewRecord>();
                });
            });
        });
    }
}

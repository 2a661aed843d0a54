/*
 * Pause menu with three buttons. Continue only closes it. Home closes it, returns to the Start
 * state and calls a static Android method. Reset saves any new records, clears the saved mini-game
 * flag and restarts into the Run state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class UIGamePause : BaseUIPage 
{
    public Button continueBtn;
    public Button homeBtn;
    public Button resetBtn;


    public UIGamePause() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGamePause";
    }

    protected override void Awake()
    {
        base.Awake();

        // Find
        continueBtn = transform.Find("Button_Continue").GetComponent<Button>();
        continueBtn.onClick.AddListener(() => 
        {
            continueBtn.PlayAudio();
            UIManager.Instance.ClosePage<UIGamePause>();
        });

        homeBtn = transform.Find("Button_Home").GetComponent<Button>();
        homeBtn.onClick.AddListener(() => 
        {
            homeBtn.PlayAudio();
            UIManager.Instance.ClosePage<UIGamePause>();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
            // Calls the static method ADchuxian on AndroidCall.s_jo with the single argument "0"
            // on every home press.
            AndroidCall.s_jo.CallStatic("ADchuxian", new object[] {"0"});
        });

        resetBtn = transform.Find("Button_Reset").GetComponent<Button>();
        resetBtn.onClick.AddListener(() => 
        {
            resetBtn.PlayAudio();

            // Records are written only when beaten: a score of 120 against a best of 100 updates,
            // saves and uploads 120, while an equal score leaves the saved best alone.
            if (Singletion<GameManager>.Instance.curScore > GameData.MaxGameScore)
            {
                // 历史的记录
                GameData.MaxGameScore = Singletion<GameManager>.Instance.curScore;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerScore", GameData.MaxGameScore);
                PlatformUtil.Instance().OnUploadGameCenter("torvedor_mergeplus_highscore", GameData.MaxGameScore);
            }

            // The highest number follows the same strictly-greater rule, under its own save key
            // and upload id.
            if (Singletion<GameManager>.Instance.curMaxNumber > GameData.MaxNumber) 
            {
                GameData.MaxNumber = Singletion<GameManager>.Instance.curMaxNumber;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerMaxNumber", GameData.MaxNumber);
                PlatformUtil.Instance().OnUploadGameCenter("torvedor_mergeplus_highnumber", GameData.MaxNumber);
            }

            // 没有小游戏
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 0); 
            UIManager.Instance.ClosePage<UIGamePause>();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });
    }
}

/*
 * Popup announcing a new highest number. Start plays the level-up sound and sets the box image to
 * the sprite for GameManager.curMaxNumber. It then runs Enable, waits DelayTimes seconds, runs
 * Disable and closes the page.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameMaxBox : BaseUIPage
{
    public static List<int> NewNumberList = new List<int>(){ 10, 15, 20, 25, 30, 35, 40, 45, 50 };

    /// <summary>
    /// Seconds between the end of the Enable animation and the start of Disable.
    /// </summary>
    public const float DelayTimes = 3f;
    public Image numberImage;

    public UIGameMaxBox() : base(UIPageType.PopUp, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameMaxBox";
    }

    protected override void Awake()
    {
        base.Awake();

        // Find
        numberImage = transform.Find("MaxBox/Image_Box").GetComponent<Image>();
    }

    protected override void Start()
    {
        base.Start();

        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.LevelUp);
        // The number is padded to two digits, so curMaxNumber 7 looks up sprite Num_07 and 25
        // looks up Num_25 in the NumberIcon set.
        numberImage.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite("NumberIcon", string.Format("Num_{0}", Singletion<GameManager>.Instance.curMaxNumber.ToString("00")));
        RunAnimation(gameobject, "Enable", () =>
        {
            TimeReckon tTR = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
            tTR.StartTimerForSecond(DelayTimes, () =>
            {
                RunAnimation(gameobject, "Disable", () =>
                {
                    UIManager.Instance.ClosePage<UIGameMaxBox>();
                });
            });
        });
    }
}

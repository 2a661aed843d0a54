/*
 * Shows the end-of-game result page: the final score, a sprite for the largest number reached, and
 * a screenshot of the photo area. Awake finds each child by a fixed path under the prefab and
 * wires the four buttons. Home and Continue both close the page and clear GameManager's merge
 * items and cards before switching state, to Start or Run respectively. Start fills the score and
 * sprite from GameManager, then waits 0.3 seconds before capturing the photo and updating the
 * "FirstStar" preference.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGameResult : BaseUIPage
{
    private RawImage shootRawimage;
    private RawImage photoRaw;
    private Button continueBtn;
    private Button shareBtn;
    private Button likeBtn;
    private Button homeBtn;
    private Text scoreText;
    private Image maxNumber;
    /// <summary>
    /// Ascending score thresholds checked in Start against the stored "FirstStar" value and the
    /// current score.
    /// </summary>
    private int[] operationScores = new int[] { 50000, 60000, 100000 };

    /// <summary>
    /// Holds the most recent captured texture handed to SetRawimage.
    /// </summary>
    private Texture2D sharePhoto;

    public UIGameResult() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameResult";
    }

    protected override void Awake()
    {
        base.Awake();
        scoreText = transform.Find("Static_Image_Bg/Text_Score").GetComponent<Text>();
        maxNumber = transform.Find("Static_Image_Bg/Image_BiggestNumber").GetComponent<Image>();
        photoRaw = transform.Find("Photo").GetComponent<RawImage>();
        homeBtn = transform.Find("Static_Image_Bg/Button_Home").GetComponent<Button>();
        homeBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(homeBtn);
            UIManager.Instance.ClosePage<UIGameResult>();
            Singletion<GameManager>.Instance.ClearMergeItems();
            Singletion<GameManager>.Instance.ClearCards();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
            // Calls the static method "ADchuxian" on AndroidCall.s_jo with "0", after the state
            // has already switched to Start.
            AndroidCall.s_jo.CallStatic("ADchuxian", "0");
        });

        continueBtn = transform.Find("Static_Image_Bg/Button_Continue").GetComponent<Button>();
        continueBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(continueBtn);
            UIManager.Instance.ClosePage<UIGameResult>();
            Singletion<GameManager>.Instance.ClearMergeItems();
            Singletion<GameManager>.Instance.ClearCards();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        shareBtn = transform.Find("Static_Image_Bg/Button_Share").GetComponent<Button>();
        shareBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(shareBtn);
            // The random index into GameStaticData.msgArr is discarded, so the Share button only
            // plays its sound.
            UnityEngine.Random.Range(0, GameStaticData.msgArr.Length);
        });

        likeBtn = transform.Find("Static_Image_Bg/Button_Like").GetComponent<Button>();
        likeBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(likeBtn);
            // In debug builds the Like button stops after the click sound and never reaches
            // OnGoAppStore.
            if (GameLogic.isDebug)
            {
                return;
            }
            PlatformUtil.Instance().OnGoAppStore();
        });
    }

    protected override void Start()
    {
        base.Start();
        scoreText.text = Singletion<GameManager>.Instance.curScore.ToString();
        // The "00" format pads to at least two digits, so curMaxNumber 7 looks up "Num_07" and 123
        // looks up "Num_123".
        maxNumber.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite("NumberIcon", string.Format("Num_{0}", Singletion<GameManager>.Instance.curMaxNumber.ToString("00")));

        // The timer is created on this page's gameobject, so the capture and the star update run
        // 0.3 seconds after Start rather than inside it.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).StartTimerForSecond(0.3f, delegate ()
        {
            SetTakePhoto();

            // A stored value of 0, whether unset or saved as 0, is seeded with
            // GameData.MaxGameScore instead of being compared against thresholds.
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstStar") == 0)
            {
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstStar", GameData.MaxGameScore);
            }
            else
            {
                // Read once before the loop, so the loop's own saves never change its comparisons
                // and the last matching threshold is what remains stored. With 50000 stored and a
                // score of 70000, it saves 50000 and then 60000, and 100000 fails; with 60000
                // stored and 120000 scored, it saves 60000 and then 100000.
                int curStarScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstStar");

                for (int i = 0; i < operationScores.Length; i++)
                {
                    if (curStarScore <= operationScores[i] && Singletion<GameManager>.Instance.curScore > operationScores[i])
                    {
                        Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstStar", operationScores[i]);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Only swaps the displayed texture, whereas SetRawimage also keeps it in sharePhoto.
    /// </summary>
    public void SetPhoto(Texture2D _t)
    {
        photoRaw.texture = _t;
    }

    private void SetPhoto()
    {
        photoRaw.gameObject.SetActive(true);
    }

    public void SetRawimage(Texture2D _t)
    {
        sharePhoto = _t;
        photoRaw.texture = _t;
    }

    public void SetTakePhoto()
    {
        // Passes the photo area's RectTransform and the UI camera to TakePhoto.Shoot; the callback
        // routes the captured texture through SetRawimage so it is both shown and kept.
        Singleton<TakePhoto>.Instance.Shoot(photoRaw.GetComponent<RectTransform>(), UIManager.Instance.uiCamera, delegate (Texture2D _t)
           {
               SetRawimage(_t);
           });
    }
}

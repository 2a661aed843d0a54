/*
 * Rating prompt page with two buttons. OK closes the page and, outside debug builds, opens the app
 * store through PlatformUtil; the close button only closes it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameEvaluate : BaseUIPage 
{
    private Button okBtn;
    private Button closeBtn;

    public UIGameEvaluate() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameEvaluate";
    }

    protected override void Awake()
    {
        // Find
        okBtn = transform.Find("Static_Image_Bg/Star/Button_Ok").GetComponent<Button>();

        // AddListener
        okBtn.onClick.AddListener(() =>
        {
            // The page is closed first, so it also closes in debug mode, where the store call is
            // skipped.
            UIManager.Instance.ClosePage<UIGameEvaluate>();
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnGoAppStore();
        });

        closeBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() => 
        {
            UIManager.Instance.ClosePage<UIGameEvaluate>();
        });
    }
}

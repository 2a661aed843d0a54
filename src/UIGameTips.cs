/*
 * Pop-up page that shows a tip taken from the page's data and closes itself when its Static_Image
 * button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameTips : BaseUIPage
{
    public const float DelayTimes = 3f;

    public Text tipsText;

    public UIGameTips() : base(UIPageType.PopUp, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameTips";
    }

    protected override void Awake()
    {
        base.Awake();
        tipsText = transform.Find("Text/Text_Tips").GetComponent<Text>();
        transform.Find("Static_Image").GetComponent<Button>().onClick.AddListener(

            () => { UIManager.Instance.ClosePage(this); }

            );

    }

    protected override void Start()
    {
        base.Start();
        // Uses the text form of data, so page data must be set before Start runs.
        tipsText.text = data.ToString();
    }
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps a pooled board tile: its number sprite, highlight, diamond mark and click, and the merges
/// that change its number.
/// </summary>
public class MergeItemCtrl : BaseCtrl, IUIAnimator
{
    public const string numberName = "Num_{0}";

    static Vector2 m_size = new Vector2(200, 200);
    public static Vector2 size { get { return m_size; } }

    Image image;    // 数字图片
    Button button;  // 点击按钮
    GameObject highLight;   // 高亮
    GameObject diamond;     // 钻石标记
    UIAnimator uIAnimator;  // 动画

    public int Number { get; private set; }
    public int ColumnIndex;
    public int LineIndex;
    public bool isDiamond { get; private set; }

    public MergeItemCtrl(GameObject _go, int _num, Transform _effParent) : base(_go)
    {
        this.image = this.transform.GetComponent<Image>();
        this.button = this.transform.GetComponent<Button>();
        this.uIAnimator = this.transform.GetComponent<UIAnimator>();
        this.highLight = this.transform.Find("Image_HighLight").gameObject;
        this.diamond = this.transform.Find("Image_Diamond").gameObject;
        this.transform.GetComponent<MergeRaycast>().mergeItem = this;

        this.SetHighLight(false);
        this.SetDiamond(false);
        this.SetNumber(_num);
    }

    protected override void OnDestroy()
    {
        GamePoolManager.RecoverMergeItem(this.gameobject);
    }

    // 设置数字
    void SetNumber(int _num)
    {
        this.Number = _num;
        // Two digits, as the pages look the best number up: 7 is "Num_07".
        this.image.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(DynamicUISpriteManager.NumberIcon, string.Format(MergeItemCtrl.numberName, this.Number.ToString("00")));
    }

    /// <summary>
    /// 卡片放到此块上：数字加上卡片数字
    /// </summary>
    public void MergeNumber(int _add, Action _action)
    {
        this.SetNumber(this.Number + _add);
        // A new best tile of this run; the listed values get their popup.
        if (this.Number > Singletion<GameManager>.Instance.curMaxNumber)
        {
            Singletion<GameManager>.Instance.curMaxNumber = this.Number;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("GameMaxNumber", this.Number);
            if (UIGameMaxBox.NewNumberList.Contains(this.Number))
            {
                UIManager.Instance.ShowPage<UIGameMaxBox>();
            }
        }
        this.RunAnimation("Merge", _action);
    }

    /// <summary>
    /// 合成目标：数字加一
    /// </summary>
    public void MergeNumber(Action _action = null)
    {
        this.MergeNumber(1, _action);
    }

    public void SetDiamond(bool _isDiamond)
    {
        this.isDiamond = _isDiamond;
        this.diamond.SetActive(_isDiamond);
    }

    public void SetHighLight(bool _isHighLight)
    {
        this.highLight.SetActive(_isHighLight);
    }

    public void SetButtonClick(Action _action)
    {
        // The pooled button keeps its listeners, so the last owner's are cleared first.
        this.button.onClick.RemoveAllListeners();
        this.button.onClick.AddListener(delegate ()
        {
            _action();
        });
    }

    /// <summary>
    /// 回收
    /// </summary>
    public void MergeRecovery()
    {
        Singletion<GameEntityManager>.Instance.RecoveryMergeItem(this);
    }

    public void RunAnimation(string _name, Action _action = null)
    {
        this.uIAnimator.RunAnimation(_name, _action);
    }
}

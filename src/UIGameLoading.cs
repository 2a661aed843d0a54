/*
 * Loading screen page whose only behavior is finding its Slider in Awake and letting callers set
 * it through SetSliderValue.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameLoading : BaseUIPage 
{
    private Slider slider;

    // 由于是 初始页面 为了不浪费 超过一帧的时间  尽量不要写start方法 直接表现
    public UIGameLoading() : base(UIPageType.Normal , UIPageMode.DoNothing , UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameLoading";
    }
    
    protected override void Awake()
    {
        // Find 
        slider = transform.Find("Slider").GetComponent<Slider>();
    }

    /// <summary>
    /// Writes the value straight to the Slider, which clamps it to the Slider's own min and max.
    /// </summary>
    public void SetSliderValue(float _value) 
    {
        slider.value = _value;
    }
}

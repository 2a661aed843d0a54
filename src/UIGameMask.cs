/*
 * Fixed mask page that loads its prefab and adds no behavior of its own beyond BaseUIPage's Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class UIGameMask : BaseUIPage
{
    public UIGameMask() : base(UIPageType.Fixed, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameMask";
    }

    protected override void Awake()
    {
        base.Awake();
    }
}

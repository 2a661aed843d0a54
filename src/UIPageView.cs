using System;
using UnityEngine;

/// <summary>
/// 翻页视图：翻到某一页时通知 OnPageChanged
/// </summary>
public class UIPageView : MonoBehaviour
{
    public Action<int> OnPageChanged;
}

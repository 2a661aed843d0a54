/*
 * Page display modes, with DoNothing as the zero default.
 */
using UnityEngine;

public enum UIPageMode
{
    DoNothing,//Default
    HideOther,
    NeedBack,
}

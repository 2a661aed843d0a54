/*
 * A serializable named set of UIAnimatorInfo that UIAnimator starts together, timed by
 * AnimationTime.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UIAnimatorData {
    //----------------------------  parame  ---------------------------------//
    #region parame
    public string AnimatorName;
    public float AnimationTime;
    public List<UIAnimatorInfo> InfoList = new List<UIAnimatorInfo>();
    #endregion
}

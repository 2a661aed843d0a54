/*
 * A serializable set of UIAnimatorInfo with a duration, tagged as an enable or a disable
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UIEDAnimatorData {
    public enum AniType
    {
        /// <summary>
        /// None is the default value of a new instance.
        /// </summary>
        None = 0,
        Enable,
        Disable,
    }
    //----------------------------  parame  ---------------------------------//
    #region parame
    public AniType aniType;
    public float AnimationTime;
    public List<UIAnimatorInfo> InfoList = new List<UIAnimatorInfo>();
    #endregion
}

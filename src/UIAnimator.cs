/*
 * Plays a named group of UI animations and calls a completion action. The first entry in DataList
 * with a matching name has all of its infos started through the base class at once. The action is
 * then handed to DelayFunction with that entry's AnimationTime. With no match, or a null or empty
 * entry, the action goes straight to AnimationComplete, so callers still get their callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIAnimator : BaseUIAnimator
{
    //----------------------------  funtion  ---------------------------------//
    #region funtion
    public void RunAnimation(string _animatorName, Action _action = null)
    {
        bool isHaveAnimator = false;
        foreach (UIAnimatorData data in this.DataList)
        {
            if (data.AnimatorName == _animatorName)
            {
                isHaveAnimator = true;
                // The data's AnimationTime becomes the delay before the action runs.
                this.RunAnimation(data, data.AnimationTime, _action);
                return;
            }
        }
        // This runs only when no entry matched.
        if (!isHaveAnimator)
        {
            this.AnimationComplete(_action);
        }
    }

    private void RunAnimation(UIAnimatorData _data, float _delayTime, Action _action)
    {
        if (_data == null)
        {
            this.AnimationComplete(_action);
            return;
        }
        else if (_data.InfoList == null || _data.InfoList.Count == 0)
        {
            this.AnimationComplete(_action);
            return;
        }

        // Every info starts in the same call, so they play in parallel rather than in sequence.
        foreach (UIAnimatorInfo info in _data.InfoList)
        {
            base.RunAnimation(info);
        }

        StartCoroutine(this.DelayFunction(_delayTime, _action));
    }
    #endregion

    //----------------------------  parame  ---------------------------------//
    #region parame
    public List<UIAnimatorData> DataList = new List<UIAnimatorData>();
    #endregion
}

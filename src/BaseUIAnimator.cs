/*
 * Plays one DOTween UI animation described by a UIAnimatorInfo, after an optional delay.
 * RunAnimation activates the object if needed, resolves the target transform, then starts the
 * DelayFunction coroutine, which waits delayTime seconds and hands the animation closure to
 * AnimationComplete to run. Each animation first snaps the target to its start value and then
 * tweens to the end value over AniTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BaseUIAnimator : MonoBehaviour
{
    /// <summary>
    /// Returns without animating when an external target is missing or aniType is None; Self and
    /// parent both animate this component's own transform.
    /// </summary>
    public void RunAnimation(UIAnimatorInfo _info)
    {
        Transform target = null;

        // Unity does not run coroutines on an inactive GameObject, so the object is activated
        // before StartCoroutine below.
        if (!gameObject.activeSelf)
        {
            this.transform.SetActive(true);
        }

        if(_info.targetType == UIAnimatorInfo.AniTargetType.Self || _info.targetType == UIAnimatorInfo.AniTargetType.parent)
        {
            target = transform;
        }
        else
        {
            if(_info.Target == null)
            {
                return;
            }
            target = _info.Target.transform;
        }

        if(target == null)
        {
            return;
        }

        if(_info.aniType == UIAnimatorInfo.AniType.None)
        {
            return;
        }
        // The coroutine runs on this object, so deactivating or destroying it before the delay
        // ends cancels the animation; the target is not rechecked when the closure finally runs.
        StartCoroutine(DelayFunction(_info.delayTime, () =>
        {
            if (_info.aniType == UIAnimatorInfo.AniType.Move)
            {
                target.localPosition = _info.StartPosition;
                target.DOLocalMove(_info.EndPosition, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Scale)
            {
                target.localScale = _info.StartScale;
                target.DOScale(_info.EndScale, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Color)
            {
                Image image = target.GetComponent<Image>();
                if (image == null)
                {
                    return;
                }
                image.color = _info.StartColor;
                image.DOColor(_info.EndColor, _info.AniTime);
            }
            else if(_info.aniType == UIAnimatorInfo.AniType.Fade)
            {
                // Fade prefers a CanvasGroup, which fades all its children together, and falls
                // back to a single Image; with neither, nothing happens.
                if(target.GetComponent<CanvasGroup>() != null)
                {
                    target.GetComponent<CanvasGroup>().alpha = _info.StartFade;
                    target.GetComponent<CanvasGroup>().DOFade(_info.EndFade, _info.AniTime);
                }
                else if(target.GetComponent<Image>() != null)
                {
                    Image image = target.GetComponent<Image>();
                    // A zero-duration tween sets the starting alpha.
                    image.DOFade(_info.StartFade, 0);
                    image.DOFade(_info.EndFade, _info.AniTime);
                }
            }
        }));
    }
    protected void AnimationComplete(Action _action)
    {
        if (_action == null)
        {
            return;
        }
        _action();
    }
    protected IEnumerator DelayFunction(float _delayTime, Action _action)
    {
        yield return new WaitForSeconds(_delayTime);
        AnimationComplete(_action);
    }
}

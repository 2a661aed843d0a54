/*
 * Plays a page animation selected by type. RunAnimation finds the first DataList entry whose
 * aniType matches and runs each of its infos through the base class. It then starts the base
 * DelayFunction coroutine with the entry's AnimationTime and the callback. When nothing matches,
 * or the entry has no infos, the base AnimationComplete gets the callback at once.
 */
using System;
using System.Collections.Generic;

public class UIPageAnimator : BaseUIAnimator
{
    public List<UIEDAnimatorData> DataList =new List<UIEDAnimatorData>();

    public void RunAnimation(UIEDAnimatorData.AniType _aniType, Action _action)
    {
        var isDone = false;

        // Only the first matching entry runs; later entries with the same type are ignored.
        foreach (var data in DataList)
        {
            if (data.aniType == _aniType)
            {
                isDone = true;
                RunAnimation(data, data.AnimationTime, _action);
                break;
            }
        }
        if (!isDone)
            AnimationComplete(_action);
    }

    private void RunAnimation(UIEDAnimatorData _data,float _delayTime, Action _action)
    {
        if (_data == null)
        {
            AnimationComplete(_action);
            return;
        }
        if (_data.InfoList == null)
        {
            AnimationComplete(_action);
            return;
        }
        foreach (var info in _data.InfoList)
        {
            RunAnimation(info);
        }
        StartCoroutine(DelayFunction(_delayTime, _action));
    }
}

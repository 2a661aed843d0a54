using System;

/// <summary>
/// One link of a merge chain: merge slides into target, StepNumber links away from the dropped-on tile.
/// </summary>
public class MergeStepData
{
    /// <summary>
    /// 每一步合成移动的时间
    /// </summary>
    public const float MergeTime = 0.1f;

    public MergeItemCtrl target;
    public MergeItemCtrl merge;
    public int StepNumber;

    public MergeStepData(MergeItemCtrl _target, MergeItemCtrl _merge, int _step)
    {
        target = _target;
        merge = _merge;
        StepNumber = _step;
    }

    /// <summary>
    /// Calls _action after _steps times MergeTime, when this link's turn to move has come.
    /// </summary>
    public void RunAnimation(int _steps, Action _action)
    {
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(merge.gameobject).StartTimerForSecond(_steps * MergeTime, _action);
    }
}

using System;
using UnityEngine;

/// <summary>
/// 计时器：在自己的物体上按帧计时，到时调用一次后结束
/// </summary>
public class TimeReckon : MonoBehaviour
{
    /// <summary>
    /// The object the timer was made for; the name only tells timers apart.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// The full key in TimeReckonManager, "Timer For " included.
    /// </summary>
    public string ReckonName;

    private float times;
    private float curTime;
    private Action action;
    private bool isRun = false;

    /// <summary>
    /// 开始计时，_times秒后调用_action
    /// </summary>
    public void StartTimerForSecond(float _times, Action _action)
    {
        times = _times;
        curTime = 0;
        action = _action;
        isRun = true;
    }

    /// <summary>
    /// Ends the timer: its action will not run, its name is free again and its object is gone.
    /// </summary>
    public void StopTimer()
    {
        isRun = false;
        Singletion<TimeReckonManager>.Instance.RemoveTimeReckon(ReckonName);
        Destroy(gameObject);
    }

    void Update()
    {
        if (!isRun)
            return;
        curTime += Time.deltaTime;
        // A small tolerance, so that adding up frame times does not cost a frame.
        if (curTime < times - 0.0001f)
            return;
        // The timer ends before its action runs, so the action may start a timer of the same name.
        Action _action = action;
        StopTimer();
        if (_action != null)
            _action();
    }
}

/// <summary>
/// Tracks task progress: compCount comes from the constructor, while count is only ever zero here
/// unless a subclass sets it. GetCompleteProportion divides them as floats, so 3 of 4 gives 0.75.
/// TaskComplete only sets isComplete.
/// </summary>
public class BaseTask : BaseData
{
    //任务类别（0=日常【每日】，1=成就【每轮】）
    public enum TaskKindEnum
    {
        Daily = 0,
        Achievement = 1,
    }
    public  int index;
    public int taskType;
    protected int count;
    public int rewardType;
    public int reward;
    public bool isComplete { get; protected set; }
    protected int compCount;

    public float GetCompleteProportion
    {
        get { return (float)compCount/count; }
    }

    public BaseTask(int _compCount)
    {
        compCount = _compCount;
    }

    //探测任务
    public virtual void DetectionTask(int _taskType,params int[] args)
    {
        
    }

    //完成任务
    public virtual void TaskComplete()
    {
        isComplete = true;        
    }



}

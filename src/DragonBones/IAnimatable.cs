namespace DragonBones
{
    /**
    * @language zh_CN
    * WorldClock 提供时钟支持，为每个加入到 WorldClock 的 IAnimatable 对象更新时间。 
    * @version DragonBones 3.0 
    */
    public interface IAnimatable
    {
        /// <summary>
        /// Receives the time passed since the last update.
        /// </summary>
        void AdvanceTime(float passedTime);

        WorldClock clock { get; set; }
    }
}

namespace Assets.scripts.guide
{
    /// <summary>
    /// Contract for a tutorial. initial sets it up, and tryNext moves on to the next step.
    /// </summary>
    public interface IGuide
    {
        /// <summary>
        /// 初始化
        /// </summary>
        void initial();
        /// <summary>
        /// 下一步
        /// </summary>
        void tryNext();
    }
}

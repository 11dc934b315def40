namespace Assets.scripts.guide
{
    /// <summary>
    /// A tutorial module, identified by its step ID.
    /// </summary>
    public interface IGuideModule 
    {
        /// <summary>
        /// 引导步骤ID
        /// </summary>
        /// <returns></returns>
        int getId();
    }
}

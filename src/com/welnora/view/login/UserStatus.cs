namespace com.welnora.view.login
{
    /// <summary>
    /// Account state after login.
    /// </summary>
    public enum UserStatus
    {
        /// <summary>
        /// 没有创建角色
        /// </summary>
        error = 0,
        /// <summary>
        /// Carries no comment of its own, unlike the other values.
        /// </summary>
        common = 1,
        /// <summary>
        /// 平台测试账户
        /// </summary>
        platformTest = 2,
        /// <summary>
        /// 创建角色，没有起过名字
        /// </summary>
        writeNameList = 3
    }
}

/*
 * Records which buff id a string-identified target now has.
 */
namespace com.welnora.module.buff
{
    /// <summary>
    /// 攻击战斗后buff改变信息
    /// </summary>
    public class BuffChangeInfoModule
    {
        public string targetId;
        public int buffId;
    }
}

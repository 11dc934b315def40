/*
 * Buff configuration row: isDebuff and status as ints; resultAttr, rebirth and blastOnDie as raw
 * strings; and a duration in seconds.
 */
namespace com.welnora.module.buff
{
    /// <summary>
    /// buff属性数据（来自卡牌编辑器）
    /// </summary>
    public class BuffConfigModule
    {
        public int buffId;

        public int isDebuff;

        public int status;

        public string resultAttr;

        public string rebirth;

        public string blastOnDie;
        public int durationInSec;
    }
}

/*
 * Talent state for one army; points starts as an empty, untyped Hashtable, so readers must cast
 * its keys and values.
 */
using System.Collections;

namespace com.welnora.module.commander
{
    /// <summary>
    /// 指挥官小天赋状态信息
    /// </summary>
    public class CommanderTalentInfoModule
    {
        public int armyId;
        // 小天赋加点状态
        public Hashtable points = new Hashtable();
    }
}

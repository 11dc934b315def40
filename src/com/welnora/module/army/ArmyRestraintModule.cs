/*
 * Lists the army types that armyType counters; damageRate defaults to 1 and the list to empty.
 */
using System.Collections.Generic;

namespace com.welnora.module.army
{
    /// <summary>
    /// 兵种克制类
    /// </summary>
   public class ArmyRestraintModule
    {
       public int armyType;
       public List<int> restraintTypes = new List<int>();
       public float damageRate = 1f;
    }
}

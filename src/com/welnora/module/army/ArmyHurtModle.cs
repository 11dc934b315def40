/*
 * Groups ArmyHurtData entries into four lists, one for each enemy faction named in the field
 * comments.
 */
using System.Collections.Generic;

namespace com.welnora.module.army
{
    /// <summary>各兵种对所有兵种的伤害类</summary>
   public  class ArmyHurtModle
   {
       public List<ArmyHurtData> usaHurt;//美系敌人伤害

       public List<ArmyHurtData> russiaHurt;//俄系敌人伤害

       public List<ArmyHurtData> rermanHurt;//德系敌人伤害

       public List<ArmyHurtData> federalHurt;//联邦敌人伤害

       /// <summary>
       /// Creates all four lists empty, so callers can Add or iterate at once without null checks,
       /// and each instance gets its own lists.
       /// </summary>
       public ArmyHurtModle()
       {
            usaHurt=new List<ArmyHurtData>();      

            russiaHurt=new List<ArmyHurtData>();    

            rermanHurt=new List<ArmyHurtData>();      

            federalHurt=new List<ArmyHurtData>();      
       }
   }
}

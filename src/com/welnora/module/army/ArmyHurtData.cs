namespace com.welnora.module.army
{
   /// <summary>
   /// One attacker-to-target damage entry. All fields are ints and start at 0.
   /// </summary>
   public class ArmyHurtData
    {
        public int armType;//兵种类型
        public int armId;//兵种ID
        public int targetArmyType;//目标兵种类型
        public int targetAramyId;//目标兵种ID
        public int value;//数值
        
    }
}

/*
 * Per-army animation settings: integer animation ids, each with a float scale for the attack and
 * finish phases, plus bullet effect paths; beAttackPath starts null.
 */
namespace com.welnora.module.army
{
    /// <summary>
    /// 兵种技能动画
    /// </summary>
    public class ArmyActionModule
    {
        // 动作
        public int armyId;
        public int animation;
        // 攻击动作
        public int attackAnimation;
        public float attackScale;
        // 收招动作
        public int attackFinishAnimation;
        public float attackFinishScale;
        // 子弹特效
        public string attackPath;
        // 子弹特效2（用于火箭兵）
        public string beAttackPath = null;

    }
}

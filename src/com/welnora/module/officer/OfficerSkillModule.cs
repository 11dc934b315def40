namespace com.welnora.module.officer {
    /// <summary>
    /// A commander skill; needPower is the energy that must be spent to release it.
    /// </summary>
    public class OfficerSkillModule {
        //技能类型 1 能量 2 必杀技
        public enum SkillType { Type_能量技 = 1, Type_必杀技 = 2 }

        //该技能的Id
        public int id=0;
        //拥有该技能的Commander的Id
        public int officerId=0;
        //技能的Id值
        public int skill=0;
        //该技能释放所需的能量值
        public int needPower=0;
        //技能的描述
        public string desc;
    }
}

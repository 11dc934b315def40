/*
 * Client display settings for one skill: skillId, a showType holding a ShowType value, and a
 * dataType. ShowType has a low group 0–5 and a separate group 101–104.
 */
namespace com.welnora.module.army
{
    public class ArmySkillClientConfigModule
    {
        public int skillId;
        public int showType;
        public int dataType;

        //0:不显示特效浮字，1:复活技能，2:护盾技能。延时展示浮字信息
        public enum ShowType
        {
            Type_Null = 0,
            Type_Relive = 1,
            Type_Shield = 2,
            Type_NoMove = 3,
            Type_Hide = 4,
            Type_NoMoveAndAttack = 5,

            Type_AddMove1 = 101,
            Type_LSZC = 102,
            Type_HD = 103,
            Type_AddMove2 = 104
        }
    }
}

/*
 * One talent entry for a commander and army. attType holds an AttType value from 1 to 4, attrRate
 * a percentage bonus as its comment says, and addValue the stacked value.
 */
namespace com.welnora.module.commander
{
    public class CommanderTalentModule
    {
        public enum AttType {
            Type_攻击 = 1,
            Type_生命 = 2,
            Type_火炮防御 = 3, 
            Type_脉冲防御 = 4,   
        }

        public int commanderId;     // 指挥官Id
        public int armyGroupType;   // 兵种系国籍
        public int attType;         // 属性类型
        public float attrRate;      // 属性增益百分比
        public int talentId;        // 天赋Id
        public int armyId;          // 兵种Id
        public float addValue;      //叠加属性的值

    }
}

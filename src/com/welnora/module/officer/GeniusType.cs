/*
 * Skill type codes numbered 1 to 15; the default value 0 names no member.
 */
namespace com.welnora.module.officer
{
	/**
     * 技能类型
     */
	public enum GeniusType {
		Type_进攻=1,
		Type_防御=2,
		Type_射程=3,
		Type_占领值 = 4,
		Type_造价=5,
		Type_据点加成=6,
		Type_远程攻击防御=7,
		Type_据点防御=8,
		Type_地形星级加成=9,
		Type_据点地形攻击力=10,
		Type_地形消耗机动力=11,
		Type_据点恢复血=12,
		Type_平原上攻击=13,
		Type_幸运值=14,
		Type_机动=15
		
		
	}
}

/*
 * Extends ArmyInfoModule with a maxHp field, zero until set, for battle.
 */
using com.welnora.module.army;

namespace com.welnora.module.army {
	/// <summary>
	/// 军队战斗中兵器信息
	/// </summary>
	public class FightMemberInfo : ArmyInfoModule {

		public int maxHp = 0;
	}
}

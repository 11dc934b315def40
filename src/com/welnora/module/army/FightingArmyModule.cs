/*
 * Links an army info id and count to its ArmyModule definition, null by default.
 */
namespace com.welnora.module.army {
	public class FightingArmyModule {
		public string armyInfoId = string.Empty;

		public int num;

		public ArmyModule armyModule;

	}
}

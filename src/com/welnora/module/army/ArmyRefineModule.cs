/*
 * One refine step: army id, refine count, gold cost, and a table of required elements.
 */
namespace com.welnora.module.army {
	public class ArmyRefineModule {
		public int armyId = 0;

		public int refineTimes = 0;

		public int gold = 0;

		public System.Collections.Hashtable elementes = new System.Collections.Hashtable();
	}
}

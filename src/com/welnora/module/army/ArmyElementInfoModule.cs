/*
 * Pairs a component element id with a count, both zero by default.
 */
namespace com.welnora.module.army {
	public class ArmyElementInfoModule {
		public int elementId = 0;
		public int count = 0;
	}
}

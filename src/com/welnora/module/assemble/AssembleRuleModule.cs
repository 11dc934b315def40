/*
 * Assembly rule: item code, gold cost, and one required item with its count.
 */
namespace com.welnora.module.assemble {
	public class AssembleRuleModule {
		public int itemCode;

		public int costGold;

		public int needItem1;

		public int itemCount1;
	}
}

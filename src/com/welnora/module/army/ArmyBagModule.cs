/*
 * Holds times, type, price and count for one bag calculation entry.
 */
namespace com.welnora.module.army {
	/// <summary>
	/// 兵器仓库计算类型
	/// </summary>
	public class ArmyBagModule {
		public int times = 0;
		public int type;
		public int price = 0;
		public int count = 0;
	}
}

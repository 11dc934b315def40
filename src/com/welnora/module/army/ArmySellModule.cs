/*
 * One sell price entry by star, with a gold-price flag, a currency and a price.
 */
namespace com.welnora.module.army {
	/// <summary>
	/// 兵种出售价格
	/// </summary>
	public class ArmySellModule {

		public int star = 0;

		public int isGoldPrice = 0;

		public int currency = 0;

		public int price = 0;
	}
}

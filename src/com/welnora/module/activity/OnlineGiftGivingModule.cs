/*
 * Pairs a goods identifier string with a quantity, zero by default.
 */
namespace com.welnora.module.activity {
	public class OnlineGiftGivingModule {
		//商品数字码
		public string goodsId;
		//数量
		public int num=0;
	}
}

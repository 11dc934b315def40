/*
 * One stamina purchase tier, with its times count, the stamina gained and the cost.
 */
namespace com.welnora.module.user {
    public class PlayerBuySpCostModule {
        public int times;
        public int gainSp;
        public int cost;
    }
}

/*
 * For one armyType, target is an int array created with six slots.
 */
namespace com.welnora.module.army {
	/// <summary>
	/// 攻击目标，存放不同类型兵种的攻击目标的优先顺序
	/// </summary>
	public class AttackTargetModule {
		public int armyType;
		public int[] target = new int[6];
	}
}

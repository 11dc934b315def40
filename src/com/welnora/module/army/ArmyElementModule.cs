/*
 * Describes one component by id, name, quality and probability; elementType holds an int that
 * matches the nested ElementType values 1 through 8.
 */
namespace com.welnora.module.army {
	/// <summary>
	/// 组件类，士兵、轮毂、履带、螺旋桨、机翼、装甲、炮管、弹药
	/// </summary>
	public class ArmyElementModule {
		public enum ElementType {
			Type_士兵 = 1,
			Type_轮毂 = 2,
			Type_履带 = 3,
			Type_螺旋桨 = 4,
			Type_机翼 = 5,
			Type_装甲 = 6,
			Type_炮管 = 7,
			Type_武器弹药 = 8
		}
		//id
		public int id = 0;
		//名字
		public string name;
		//质量
		public int quality;
		//概率
		public int probability;
		//组件类型
		public int elementType;
	}
}

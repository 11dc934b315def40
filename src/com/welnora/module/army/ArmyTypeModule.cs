namespace com.welnora.module.army {
	/// <summary>
	/// armyType has no initializer and starts at 0, and armyName starts as string.Empty.
	/// </summary>
	public class ArmyTypeModule {

		/// <summary>
		/// 兵种类型，兵种类型直接决定了远近程
		/// </summary>
		public int armyType;

		/// <summary>
		/// 兵种名称
		/// </summary>
		public string armyName = string.Empty;
	}
}

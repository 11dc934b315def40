namespace com.welnora.module.army {
	/// <summary>
	/// Holds both this level's increase and the running totals. Nothing here computes either, so
	/// both must be filled in by whoever builds the object.
	/// </summary>
	public class ArmyUpgradeModule {

		/// <summary>
		/// 等级
		/// </summary>
		public int level;

		/// <summary>
		/// 战车星级
		/// </summary>
		public int star;

		/// <summary>
		/// 需要的金币
		/// </summary>
		public int needGold;

		/// <summary>
		/// 需要的兵器改造等级
		/// </summary>
		public int needRefineLv;

		/// <summary>
		/// 本级加的攻击力
		/// </summary>
		public int attack;

		/// <summary>
		/// 本级加的HP
		/// </summary>
		public int hp;

		/// <summary>
		/// 本级加的火炮防御力
		/// </summary>
		public int fireDefense;

		/// <summary>
		/// 本级加的脉冲防御力
		/// </summary>
		public int magicDefense;

		/// <summary>
		/// 本级加的暴击
		/// </summary>
		public int crit;

		/// <summary>
		/// 本级加的防爆
		/// </summary>
		public int tough;

		/// <summary>
		/// 本级加的闪避
		/// </summary>
		public int dodge;

		/// <summary>
		/// 战车累计加的攻击
		/// </summary>
		public int sumAttack;

		/// <summary>
		/// 战车累计加的HP
		/// </summary>
		public int sumHp;

		/// <summary>
		/// 战车累计加的火炮防御力
		/// </summary>
		public int sumFireDefense;

		/// <summary>
		/// 战车累计加的脉冲防御力
		/// </summary>
		public int sumMagicDefense;

		/// <summary>
		/// 战车累计加的暴击
		/// </summary>
		public int sumCrit;

		/// <summary>
		/// 战车累计加的防爆
		/// </summary>
		public int sumTough;

		/// <summary>
		/// 战车累计加的闪避
		/// </summary>
		public int sumDodge;
	}
}

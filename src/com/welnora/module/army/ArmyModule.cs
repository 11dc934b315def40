namespace com.welnora.module.army {
	/// <summary>
	/// Static data for one unit type. The string fields start as string.Empty and elements starts
	/// as an empty Hashtable, so none of them is null unless set so.
	/// </summary>
	public class ArmyModule {
		/// <summary>
		/// 兵种类型
		/// </summary>
		public enum ArmyGroupType {
            //陆战兵
			Type_1 = 1,
            //装甲兵
			Type_2 = 2,
            //机甲兵
			Type_3 = 3
		}
		/// <summary>
		/// 兵种类型
		/// </summary>
		public enum ArmyType {
			//陆战兵
			Type_轻型装甲 = 101,
			Type_主战装甲 = 102,
			Type_重型装甲 = 103,
			Type_火箭炮 = 104,
			Type_自行火炮 = 105,
			Type_导弹车 = 106,
			//装甲兵
			Type_直升机 = 107,
			Type_热能装甲 = 108,
			Type_电磁装甲 = 109,
			Type_激光装甲 = 110
		}

        /// <summary>
        /// 兵种支持军队类型
        /// </summary>
        public enum ArmyCountryType {
            /// <summary>
            /// Country codes run from 1 to 5. country below holds one of them as a plain int.
            /// </summary>
            Type_美国 = 1,
            Type_俄国 = 2,
            Type_德国 = 3,
            Type_联邦  = 4,
            Type_中国 = 5

        }

        /// <summary>
        /// Values match the ArmySkillAttribute codes; for example, 35 equals
        /// MAGIC_DEFENSE_ADD_VALUE and 81 equals SET_MAX_RANGE.
        /// </summary>
        public enum ArmyRefineAttr
        {
            Type_增加生命 = 10,         //加法加属性
            Type_增加攻击 = 20,         //加法加属性
            Type_增加火炮防御 = 30,     //加法加属性
            Type_增加脉冲防御 = 35,     //加法加属性
            Type_增加机动 = 40,		    //加法加属性
            Type_增加幸运值 = 60,       //加法加属性
            Type_增加冷却时间 = 70,     //加法加属性
            Type_射程最小值 = 80,       // 赋值属性
            Type_射程最大值 = 81,       // 赋值属性
            Type_增加命中率 = 90,       //加法加属性
            Type_增加伤害 = 110         //加法加属性
        }

        /// <summary>
        /// 兵种攻击类型
        /// </summary>
		public enum ArmyWeaponType {
			/// <summary>
			/// weaponType stores one of these codes as a plain int.
			/// </summary>
			Type_火炮 = 1,
			Type_火焰 = 2,
			Type_闪电 = 3,
			Type_激光 = 4
		}

        /// <summary>
        /// 兵种是否可组装
        /// </summary>
		public enum ArmyIsAssembleType {
			/// <summary>
			/// isAssemble stores these as 0 or 1, not as a bool.
			/// </summary>
			Type_不可组装 = 0,
			Type_可以组装 = 1
		}

		/// <summary>
		/// 兵种类型之间是否克制，第一个克制第二个时返回true
		/// </summary>
		public static bool isRestraint(int armyGroupType1, int armyGroupType2) {
			// Counters form a cycle: 2 beats 1, 3 beats 2, and 1 beats 3. The check is one-way, so
			// isRestraint(1, 2) is false, and equal or unknown types always return false.
			if (armyGroupType1 == (int)ArmyGroupType.Type_2 && armyGroupType2 == (int)ArmyGroupType.Type_1) {
				return true;
			}
			if (armyGroupType1 == (int)ArmyGroupType.Type_3 && armyGroupType2 == (int)ArmyGroupType.Type_2) {
				return true;
			}
			if (armyGroupType1 == (int)ArmyGroupType.Type_1 && armyGroupType2 == (int)ArmyGroupType.Type_3) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 兵器名称，如坦克
		/// </summary>
		private string _name = string.Empty;
		public string name {
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// 兵种类型的英文简称，用来查找兵器立绘等
		/// </summary>
		private string _armyTypeEnglish = string.Empty;
		public string armyTypeEnglish {
			get { return _armyTypeEnglish; }
			set { _armyTypeEnglish = value; }
		}

		/// <summary>
		/// 兵器类型，如轻型装甲
		/// </summary>
		private int _armyType;
		public int armyType {
			get { return _armyType; }
			set { _armyType = value; }
		}

		/// <summary>
		/// 兵种类型
		/// </summary>
		private int _armyGroupType;
		public int armyGroupType {
			get { return _armyGroupType; }
			set { _armyGroupType = value; }
		}

		/// <summary>
		/// 兵器id
		/// </summary>
		private int _armyId;
		public int armyId {
			get { return _armyId; }
			set { _armyId = value; }
		}

		/// <summary>
		/// 国家
		/// </summary>
		private int _country;
		public int country {
			get { return _country; }
			set { _country = value; }
		}

		/// <summary>
		/// 价格，金币花费
		/// </summary>
		private int _gold;
		public int gold {
			get { return _gold; }
			set { _gold = value; }
		}

		/// <summary>
		/// 生命
		/// </summary>
		private int _life;
		public int life {
			get { return _life; }
			set { _life = value; }
		}

		/// <summary>
		/// 射程
		/// </summary>
		private string _range = string.Empty;
		/// <summary>
		/// Range is kept as a string, not a number, and it defaults to string.Empty.
		/// </summary>
		public string range {
			get { return _range; }
			set { _range = value; }
		}

		/// <summary>
		/// 机动值，用于战场中计算兵种能移动多远，机动值越高移动越远
		/// </summary>
		private int _move;
		public int move {
			get { return _move; }
			set { _move = value; }
		}

		/// <summary>
		/// 初始化星级
		/// </summary>
		private int _star;
		public int star {
			get { return _star; }
			set { _star = value; }
		}

		/// <summary>
		/// 武器id
		/// </summary>
		private int _weaponId;
		public int weaponId {
			get { return _weaponId; }
			set { _weaponId = value; }
		}

		/// <summary>
		/// 描述
		/// </summary>
		public string description;

		/// <summary>
		/// 属性类型，1金币锁定 2钻石锁定 3等级锁定 4关卡星级锁定 
		/// </summary>
		public int propertyType;

		/// <summary>
		/// 需要的装配组件，士兵、轮毂、等
		/// </summary>
		public System.Collections.Hashtable elements = new System.Collections.Hashtable();

		/// <summary>
		/// 冷却时间
		/// </summary>
		private int _coolTime = 2;
		/// <summary>
		/// The backing field starts at 2, so a unit with no cooldown set reads 2, not 0.
		/// </summary>
		public int coolTime {
			get { return _coolTime; }
			set { _coolTime = value; }
		}

		/// <summary>
		/// 是否可以组装，只有精英和能量兵可以组装
		/// </summary>
		private int _isAssemble = ArmyIsAssembleType.Type_可以组装.GetHashCode();
		/// <summary>
		/// GetHashCode on an int-backed enum returns its value, so isAssemble starts at 1
		/// (Type_可以组装).
		/// </summary>
		public int isAssemble {
			get { return _isAssemble; }
			set { _isAssemble = value; }
		}

		/// <summary>
		/// 武器种类，有火炮、火焰等
		/// </summary>
		private int _weaponType = ArmyWeaponType.Type_火炮.GetHashCode();
		/// <summary>
		/// In the same way, weaponType starts at 1, which is Type_火炮.
		/// </summary>
		public int weaponType {
			get { return _weaponType; }
			set { _weaponType = value; }
		}

		/// <summary>
		/// 武器名字
		/// </summary>
		public string weapon = string.Empty;

		/// <summary>
		/// 类型描述
		/// </summary>
		public string desc = string.Empty;

		/// <summary>
		/// 兵种技能属性
		/// </summary>
		private int _attType;
		public int attType {
			get { return _attType; }
			set { _attType = value; }
		}

		private int _hitType;
		public int hitType {
			get { return _hitType; }
			set { _hitType = value; }
		}

        /// <summary>
        /// The remaining numeric stats have no initializer and start at 0.
        /// </summary>
        private float _attValue;
        /// <summary>
        /// 影响角色的攻击值
        /// </summary>
        public float attValue
        {
            get { return _attValue; }
            set { _attValue = value; }
        }

        private float _guaValue;
        /// <summary>
        /// 影响角色加部队上限值
        /// </summary>
        public float guaValue {
			get { return _guaValue; }
			set { _guaValue = value; }
		}

		private int _mgcGuaValue;
		/// <summary>
		/// 影响角色魔法上限
		/// 注：主角的魔法上限，团长技能与兵种技均可提升
		/// </summary>
		public int mgcGuaValue {
			get { return _mgcGuaValue;; }
			set { _mgcGuaValue = value; }
		}

		private int _baojiValue;
		public int boJiValue {
			get { return _baojiValue;; }
			set { _baojiValue = value; }
		}

		private int _dodgeValue;
		public int dodgeValue {
			get { return _dodgeValue;; }
			set { _dodgeValue = value; }
		}

		private int _tough;
		public int tough {
			get { return _tough;; }
			set { _tough = value; }
		}

		/// <summary>
		/// 用于兵工厂合成，需求数量
		/// </summary>
		public int fuel = 0;
		/// <summary>
		/// 用于兵工厂合成，需求数量
		/// </summary>
		public int ammunition = 0;
		/// <summary>
		/// 用于兵工厂合成，需求数量
		/// </summary>
		public int field = 0;
		/// <summary>
		/// 用于商会列表显示价格
		/// </summary>
		public int price = 0;
		/// <summary>
		/// 需要的钻石
		/// </summary>
		public int diamond = 0;
	}
}

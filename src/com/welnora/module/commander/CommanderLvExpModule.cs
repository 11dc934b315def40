namespace com.welnora.module.commander
{
    /// <summary>
    /// 各等级指挥官经验表
    /// </summary>
    public class CommanderLvExpModule
    {
        /// <summary>
        /// level and exp start at 0. The hp fields have no initializer and also start at 0.
        /// </summary>
        public int level = 0;
        public int exp = 0;

        /// <summary>
        /// Returns the HP for armyType 101 to 110. Any other value falls back to hp101, so getHp(0)
        /// equals getHp(101) and the call never throws.
        /// </summary>
        public int getHp(int type) 
        {
            switch (type)
            {
                case 101:
                    return hp101;
                case 102:
                    return hp102;
                case 103:
                    return hp103;
                case 104:
                    return hp104;
                case 105:
                    return hp105;
                case 106:
                    return hp106;
                case 107:
                    return hp107;
                case 108:
                    return hp108;
                case 109:
                    return hp109;
                case 110:
                    return hp110;
                default:
                    return hp101;
            }
        }

		/// <summary>
		/// 兵种类型为101本星级指挥官的HP
		/// </summary>
		public int hp101;

		/// <summary>
		/// 兵种类型为102本星级指挥官的HP
		/// </summary>
		public int hp102;

		/// <summary>
		/// 兵种类型为103本星级指挥官的HP
		/// </summary>
		public int hp103;

		/// <summary>
		/// 兵种类型为104本星级指挥官的HP
		/// </summary>
		public int hp104;

		/// <summary>
		/// 兵种类型为105本星级指挥官的HP
		/// </summary>
		public int hp105;

		/// <summary>
		/// 兵种类型为106本星级指挥官的HP
		/// </summary>
		public int hp106;

		/// <summary>
		/// 兵种类型为107本星级指挥官的HP
		/// </summary>
		public int hp107;

		/// <summary>
		/// 兵种类型为108本星级指挥官的HP
		/// </summary>
		public int hp108;

		/// <summary>
		/// 兵种类型为109本星级指挥官的HP
		/// </summary>
		public int hp109;

		/// <summary>
		/// 兵种类型为110本星级指挥官的HP
		/// </summary>
		public int hp110;
	}
}

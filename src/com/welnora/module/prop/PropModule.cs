/*
 * Prop data with id, star, name, remark and subtype, plus fixed ids 9001 to 9008 for special
 * props.
 */
namespace com.welnora.module.prop {
    public class PropModule {
        public const int Prop_交易许可证 = 9001;
        public const int Prop_黑市入场券 = 9002;
        public const int Prop_世界喇叭 = 9003;
        public const int Prop_洗点许可证 = 9004;
        public const int Prop_风狗牌 = 9005;
        public const int Prop_暴狗牌 = 9006;
        public const int Prop_来狗牌 = 9007;
        public const int Prop_袭狗牌 = 9008;

        //道具子类型
        public enum SubType { Type_综合 = 100, Type_技能道具 = 101, Type_其他 = 110 }

        public int id;
        public int star;
        public string name;
        public string remark;
        /// <summary>
        /// subType stores a SubType number as an int, for example 101 for skill props.
        /// </summary>
        public int subType;
    }
}

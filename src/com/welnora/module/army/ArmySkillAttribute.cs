/*
 * Defines integer codes for skill attribute effects and turns them into Chinese display labels.
 * Most codes pair an additive form with a rate form one number higher, for example
 * ATTACK_ADD_VALUE 20 and ATTACK_ADD_RATE 21, as their inline comments say. A few codes (80, 81,
 * 101, 120, 125) set a value outright. The additive codes 10, 20, 30, 35, 40, 60, 70, 80, 81, 90
 * and 110 equal the values of ArmyModule.ArmyRefineAttr. getAttributeName maps a code to a label,
 * and getAttributeNameByString does the same for two string keys. Both return string.Empty for
 * anything they do not recognise.
 */
using System.Collections.Generic;

namespace com.welnora.module.army {
    public class ArmySkillAttribute {

        /// <summary>
        /// These are const, so they are usable as switch labels below; renumbering one changes
        /// which case it matches and also breaks its match with ArmyRefineAttr.
        /// </summary>
        public const int HP_ADD_VALUE = 10;                 //加法加属性
        public const int HP_ADD_RATE = 11;                  //乘法加属性
        public const int ATTACK_ADD_VALUE = 20;             //加法加属性
        public const int ATTACK_ADD_RATE = 21;              //乘法加属性
        public const int FIRE_ATTACK_ADD_VALUE = 22;        //加法加属性
        public const int FIRE_ATTACK_ADD_RATE = 23;         //乘法加属性
        public const int MAGIC_ATTACK_ADD_VALUE = 24;       //加法加属性
        public const int MAGIC_ATTACK_ADD_RATE = 25;        //乘法加属性
        public const int DEFENSE_ADD_VALUE = 30;            //加法加属性
        public const int DEFENSE_ADD_RATE = 31;             //乘法加属性
        public const int MAGIC_DEFENSE_ADD_VALUE = 35;      //加法加属性
        public const int MAGIC_DEFENSE_ADD_RATE = 36;       //乘法加属性
        public const int DRIVER_ADD_VALUE = 40;             //加法加属性
        public const int SKILL_RATE_ADD_RATE = 50;          //乘法加属性
        public const int LUCKY_ADD_VALUE = 60;              //加法加属性
        public const int LUCKY_ADD_RATE = 61;               //乘法加属性
        public const int CD_TIME_ADD_VALUE = 70;            //加法加属性
        public const int SET_MIN_RANGE = 80;                // set an value
        public const int SET_MAX_RANGE = 81;                // set an value
        public const int HIT_ADD_RATE = 90;                 //乘法加属性
        public const int DODGE_ADD_RATE = 100;              //乘法加属性
        public const int SET_DODGE_RATE = 101;              // set an value
        public const int DODGE_VALUE_ADD_VALUE = 102;       //加法加属性
        public const int DODGE_VALUE_ADD_RATE = 103;        //乘法加属性
        public const int DAMAGE_ADD_VALUE = 110;            //加法加属性
        public const int DAMAGE_ADD_RATE = 111;             //乘法加属性
        public const int SET_ARMY_TYPE = 120;               // set an value
        public const int SET_ATTACK_TYPE = 125;             // set an value
        public const int TOUGH_ADD_VALUE = 130;             //加法加属性
        public const int TOUGH_ADD_RATE = 131;              //乘法加属性
        public const int DAMAGE_REDUCE_VALUE = 140;        //最终受到伤害增加数值
        public const int DAMAGE_REDUCE_RATE = 141;         //最终受到伤害增加百分比

        private static Dictionary<string, int> eg; 

        /// <summary>
        /// Picks the label through a switch over the constants above. Rate codes get a {%}
        /// placeholder appended to the base label; for example, 21 yields 攻击{%} and 20 yields 攻击.
        /// Any code not listed, such as 32, falls through to default and returns string.Empty.
        /// </summary>
        public static string getAttributeName(int attrId) {
            string attrName = string.Empty;
            switch (attrId) {
                case (ATTACK_ADD_RATE):
                    attrName = "攻击{%}";
                    break;
                case (ATTACK_ADD_VALUE):
                    attrName = "攻击";
                    break;
                case (MAGIC_ATTACK_ADD_RATE):
                    attrName = "脉冲攻击{%}";
                    break;
                case (MAGIC_ATTACK_ADD_VALUE):
                    attrName = "脉冲";
                    break;
                case (FIRE_ATTACK_ADD_RATE):
                    attrName = "火炮攻击{%}";
                    break;
                case (FIRE_ATTACK_ADD_VALUE):
                    attrName = "火炮攻击";
                    break;
                case (DEFENSE_ADD_RATE):
                    attrName = "火炮防御{%}";
                    break;
                case (DEFENSE_ADD_VALUE):
                    attrName = "火炮防御";
                    break;
                case (MAGIC_DEFENSE_ADD_RATE):
                    attrName = "脉冲防御{%}";
                    break;
                case (MAGIC_DEFENSE_ADD_VALUE):
                    attrName = "脉冲防御";
                    break;
                case (HP_ADD_RATE):
                    attrName = "生命{%}";
                    break;
                case (HP_ADD_VALUE):
                    attrName = "生命";
                    break;
                case (DRIVER_ADD_VALUE):
                    attrName = "机动";
                    break;
                case (LUCKY_ADD_RATE):
                    attrName = "暴击{%}";
                    break;
                case (LUCKY_ADD_VALUE):
                    attrName = "暴击";
                    break;
                case (SKILL_RATE_ADD_RATE):
                    attrName = "技能{%}";
                    break;
                case (CD_TIME_ADD_VALUE):
                    attrName = "冷却时间";
                    break;
                case (SET_MIN_RANGE):
                    attrName = "最小射程";
                    break;
                case (SET_MAX_RANGE):
                    attrName = "最大射程";
                    break;
                case (HIT_ADD_RATE):
                    attrName = "命中";
                    break;
                case (DODGE_ADD_RATE):
                    attrName = "闪避";
                    break;
                // 101 and 103 both map to 闪避{%}, so this label cannot be turned back into a single
                // code.
                case (SET_DODGE_RATE):
                    attrName = "闪避{%}";
                    break;
                case (DODGE_VALUE_ADD_RATE):
                    attrName = "闪避{%}";
                    break;
                case (DODGE_VALUE_ADD_VALUE):
                    attrName = "闪避";
                    break;
                case (DAMAGE_ADD_RATE):
                    attrName = "伤害{%}";
                    break;
                case (DAMAGE_ADD_VALUE):
                    attrName = "伤害";
                    break;
                case (SET_ARMY_TYPE):
                    attrName = "兵种类型";
                    break;
                case (SET_ATTACK_TYPE):
                    attrName = "攻击类型";
                    break;
                case (TOUGH_ADD_RATE):
                    attrName = "防爆{%}";
                    break;
                case (TOUGH_ADD_VALUE):
                    attrName = "防爆";
                    break;
                case (DAMAGE_REDUCE_VALUE):
                    attrName = "受到伤害";
                    break;
                // This label carries {per} rather than {%}, the same token that
                // getAttributeNameByString uses for chance.
                case (DAMAGE_REDUCE_RATE):
                    attrName = "受到伤害{per}";
                    break;
				default:
					break;
			}
			return attrName;
		}

		/// <summary>
		/// Recognises only chance and addHp, matched case-sensitively; addHp gives the same label
		/// as HP_ADD_VALUE. Any other key, including a differently cased one or null, reaches
		/// default and returns string.Empty.
		/// </summary>
		public static string getAttributeNameByString(string attr) {
			string attrName = string.Empty;
			switch (attr) {
				case ("chance"):
					attrName = "复活概率{per}";
					break;
				case ("addHp"):
					attrName = "生命";
					break;
				default:
					break;
			}
			return attrName;
		}
	}
}

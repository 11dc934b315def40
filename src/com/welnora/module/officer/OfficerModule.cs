/*
 * Data for one commander. It holds identity, purchase cost in gold or diamonds, luck range, power
 * cap, description and talent groups.
 */
using System.Collections.Generic;

namespace com.welnora.module.officer {
    /// <summary>
    /// Only maxPower has an explicit default, 0. The genius list stays null until something assigns
    /// it.
    /// </summary>
    public class OfficerModule {

        //Commander的Id
        public int officerId;
        //Commander的姓名
        public string name;
        //Commander的rom名称
        public string enName;
        //Commander的性别
        public string sex;
        //Commander的国籍
        public string country;
        //Commander的购买所需要的游戏币
        public int needGold;
        //Commander的购买所需要的钻石
        public int needDiamond;
        //Commander的是幸运品文
        public float luckyPro;
        //Commander的novice最小幸运值
        public int minLuckyVal;
        //Commander的菜鸟最大幸运值
        public int maxLuckyVal;
        //Commander的能量槽上限值
        public int maxPower = 0;
        //Commander的描述
        public string desc;

        //Commander天赋属性集合
        public List<OfficerGeniusData> genius;
    }
}

/*
 * One military rank: id, name, and the needStar, rewardStar and clearStar star counts.
 */
namespace com.welnora.module.battle
{
    public class BattleMilitaryRankModule
    {
        public int id = 0;
        public string name;
        public int needStar = 0;
        public int rewardStar = 0;
        public int clearStar = 0;
    }
}

/*
 * Fixed lineup for one school battle: five slots, each an army id with its refine count. The slots
 * are stored as numbered field pairs rather than an array, so code reading slot n must name its
 * fields explicitly.
 */
namespace com.welnora.module.battle
{
    /// <summary>
    /// 教官学堂军队赛
    /// </summary>
    public class BattleSchoolArmyModule
    {
        public int id = 0;
        public int armyId1 = 0;
        public int refineTimes1 = 0;
        public int armyId2 = 0;
        public int refineTimes2 = 0;
        public int armyId3 = 0;
        public int refineTimes3 = 0;
        public int armyId4 = 0;
        public int refineTimes4 = 0;
        public int armyId5 = 0;
        public int refineTimes5 = 0;
    }
}

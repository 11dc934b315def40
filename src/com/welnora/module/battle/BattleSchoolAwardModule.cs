/*
 * One reward row for a bigId and star count: item code, item count and gold.
 */
namespace com.welnora.module.battle
{
    public class BattleSchoolAwardModule
    {
        public int bigId = 0;
        public int star = 0;
        public int itemCode = 0;
        public int itemCount = 0;
        public int gold= 0;
    }
}

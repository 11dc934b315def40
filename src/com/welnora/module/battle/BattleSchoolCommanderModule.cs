/*
 * A school battle commander entry: id, commander id, name, level and skill level.
 */
namespace com.welnora.module.battle
{
    public class BattleSchoolCommanderModule
    {
        public int id = 0;
        public int commanderId = 0;
        public string commanderName;
        public int commanderLevel = 0;
        public int skillLevel = 0;
    }
}

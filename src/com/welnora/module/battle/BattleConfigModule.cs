/*
 * Nests the BattleType enum, numbering the three battle modes from 1.
 */
namespace com.welnora.module.battle
{
    public class BattleConfigModule
    {
        public enum BattleType
        {
            Type_教官学堂 = 1,
            Type_军事演习 = 2,
            Type_军衔战场 = 3
        }
    }
}

/*
 * AI setup for one commander, with three rule slots, a default army-move type and a
 * commander-skill setting.
 */
namespace com.welnora.module.pk.ai
{
    public class PKAIConfigModule
    {
        public const int TYPE_MRCZ_RANDOM = 1;
        public const int TYPE_MRCZ_CLOSE = 2;

        public const int TYPE_ZHGJN_TRUE = 1;

        public int commanderId;
        public PKAIConfigDataModule data1;
        public PKAIConfigDataModule data2;
        public PKAIConfigDataModule data3;
        public int defaultMoveArmyType;
        public int useCommanderSkill;
    }
}

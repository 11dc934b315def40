/*
 * One rule slot of the battle AI. dataType selects seckill (1), restrain (2) or attack (3),
 * configData holds the rule's settings, and probability gives its chance.
 */
using System.Collections;

namespace com.welnora.module.pk.ai
{
    public class PKAIConfigDataModule
    {
        public const int DATA_TYPE_SECKILL = 1;
        public const int DATA_TYPE_RESTRAIN = 2;
        public const int DATA_TYPE_ATTACK = 3;

        public const string TYPE_PZ = "pz";
        public const string TYPE_SM = "sm";
        public const string TYPE_BJ = "bj";
        public const string TYPE_GJ = "gj";
        public const string TYPE_ZHG = "zhg";
        public const string TYPE_SHH = "shh";

        /// <summary>
        /// These are int codes for high or low attribute, commander first or not, and excluding the
        /// army used last round.
        /// </summary>
        public const int TYPE_ATTRIBUTE_HIGH = 1;
        public const int TYPE_ATTRIBUTE_LOW = 2;

        public const int TYPE_COMMANDER_FIRST = 1;
        public const int TYPE_COMMANDER_NO = 2;

        public const int TYPE_EXCLUDE_LAST_ROUND_ARMY = 1;

        public int dataType;
        public Hashtable configData;
        public float probability;
    }
}

/*
 * A skill id plus the caster id and target ids; targetIds starts null.
 */
using System.Collections.Generic;

namespace com.welnora.module.buff
{
    public class SkillInfluenceModule
    {
        public int skillId = 0;
        public string selfId;
        public List<string> targetIds;
    }
}

/*
 * Result of one triggered skill. It holds owner, attacker and target ids, the buff and HP changes
 * it caused, data type, influence data and order number.
 */
using System;
using System.Collections.Generic;
using com.welnora.module.buff;

namespace com.welnora.module.pk {
    public class FightTriggerSkillInfoModule {
        public int skillId;
        public String selfId;
        public String attackerId;
        public String targetId;
        /// <summary>
        /// Both change lists start empty rather than null.
        /// </summary>
        public List<BuffChangeInfoModule> buffChangeInfos = new List<BuffChangeInfoModule>();
        public List<FightHpChangeModule> fightHpChanges = new List<FightHpChangeModule>();
        public GameData.DataType dataType;
        public SkillInfluenceModule skillInfluenceModule;
        //改变HP或Hit的顺序
        public int sn;
    }
}

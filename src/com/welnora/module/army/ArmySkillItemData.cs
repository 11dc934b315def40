/*
 * Unity component carrying one army skill item's ids, level, detail type, skill record and icon
 * name; as a MonoBehaviour it is attached to a GameObject, not created with new.
 */
using UnityEngine;
using com.welnora.module.army;
using com.welnora.view.army.armyDetail;

namespace com.welnora.module.army
{
    public class ArmySkillItemData : MonoBehaviour
    {

        public int armyId;
        public string id;
        public int level;
        public ArmyDetailType type;
        public ArmySkillModule armySkillModule;
        public string skillIconName;
    }
}

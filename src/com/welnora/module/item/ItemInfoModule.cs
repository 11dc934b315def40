/*
 * A MonoBehaviour holding an item's id, count, data type and army info, so item data can be
 * attached to a scene object.
 */
using UnityEngine;
using com.welnora.module.army;
using com.welnora.module.commander;

namespace com.welnora.module.item {
    public class ItemInfoModule : MonoBehaviour {
        public int itemId = 0;
        public int count = 0;
        public int dataType;
        public ArmyInfoModule armyInfoModule;
    }
}

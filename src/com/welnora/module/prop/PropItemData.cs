/*
 * Scene component pairing a prop with its assemble rule, plus the current and needed counts.
 */
using UnityEngine;
using com.welnora.module.assemble;

namespace com.welnora.module.prop {
    public class PropItemData : MonoBehaviour {
        public PropModule propModule;
        public AssembleRuleModule needPropModule;
        public int currentCount;
        public int needCount;
    }
}

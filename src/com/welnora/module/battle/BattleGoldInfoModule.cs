/*
 * A MonoBehaviour, so it lives on a GameObject; it holds a level, a name, and a commander id and
 * level.
 */
using UnityEngine;

namespace com.welnora.module.battle
{
    public class BattleGoldInfoModule:MonoBehaviour
    {
        public int level = 0;
        public string name;
        public int commanderId = 0;
        public int commanderLevel = 0;
    }
}

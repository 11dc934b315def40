/*
 * Result of a school level fight, with level id, difficulty, stars, gold, win flag and reward
 * items.
 */
using System.Collections.Generic;
using com.welnora.module.item;

namespace com.welnora.module.pk.finish {
    public class PKSchoolFinishInfoModule {
        public int id;
        public int diffcult;
        public int star;
        public int gold;
        public bool isWin;
        public List<ItemInfoModule> items;
    }
}

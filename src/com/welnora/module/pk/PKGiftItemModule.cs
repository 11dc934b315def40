/*
 * Battle rewards for one target group, with its team number and the list of reward items.
 */
using System.Collections.Generic;
using com.welnora.module.item;

namespace com.welnora.module.pk {
    public class PKGiftItemModule {
        //目的组ID，组开始ID为101.102.103
        public string targetId;
        //组编号，都是0
        public int teamNum;
        //奖励列表
        public List<ItemInfoModule> items;
    }
}

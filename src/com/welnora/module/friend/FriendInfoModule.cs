/*
 * A friend's name, id and rank, which defaults to 1, plus an online flag that starts false.
 */
using System;

namespace com.welnora.module.friend {
    public class FriendInfoModule {
        public String friendName;
        public String friendId;
        public int militaryRank = 1;
        public bool isOnline = false;
    }
}

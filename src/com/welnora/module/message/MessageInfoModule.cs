/*
 * A chat message with sender, scope, text and read flag, plus the four scope codes, 0 to 3, that
 * scope holds.
 */
using System;

namespace com.welnora.module.message {
    public class MessageModule {
        public String formName;
        public int scope;
        public String content;
        public Boolean isRead;
    }

    public class MessageScopeModule {
        public const int SYSTEM = 0;
        public const int TO_PRIVATE = 1;
        public const int TO_WORLD = 2;
        public const int TV_WORLD = 3;
    }
}

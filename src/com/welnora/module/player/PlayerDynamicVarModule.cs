/*
 * Named player variables of int, string and bool type, and each dictionary starts empty rather
 * than null.
 */
using System;
using System.Collections.Generic;

namespace com.welnora.module.player {
    public class PlayerDynamicVarModule {
        public Dictionary<String, int> intVars = new Dictionary<String, int>();
        public Dictionary<String, String> strVars = new Dictionary<string, string>();
        public Dictionary<String, Boolean> boolVars = new Dictionary<string, bool>();
    }
}

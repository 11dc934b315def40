/*
 * Bundles a buff's effect object, result attributes, display words, buff id and skill id.
 */
using System;
using UnityEngine;
using System.Collections;

namespace com.welnora.module.pk {
    public class PKBuffEffectModule {
        public GameObject effectObj;
        public Hashtable resultAttr;
        public String words;
        public int buffId;
        public int skillId;
    }
}

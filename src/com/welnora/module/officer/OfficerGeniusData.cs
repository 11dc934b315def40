/*
 * Talent items for one army type, and the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace com.welnora.module.officer {
    public class OfficerGeniusData {
        public List<GeniusItem> geniusType = new List<GeniusItem>();
        public int amryType;
        public int dataType;
    }
}

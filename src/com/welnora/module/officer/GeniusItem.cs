/*
 * One talent entry, with its type, numeric value and officer id.
 */
namespace com.welnora.module.officer {
    public class GeniusItem {
        public int geniusType;
        public float value;
        public int officerId;
    }
}

/*
 * A prop id with the count held.
 */
namespace com.welnora.module.prop {
    public class PropInfoModule {
        public int propId;
        public int count;
    }
}

/*
 * Describes one atlas entry by type, subtype string, commander id and path.
 */
namespace com.welnora.module.atlas
{
    public class AtlasDataModule
    {
        public AtlasType atlasType;
        public string subTypeStr; //discipline 学科

        public int commanderId;

        public string pathOfAltas;
    }

    
}

/*
 * A battlefield area cell that is either movable (1) or attackable (2), with its coordinate and
 * the coordinate before moving.
 */
namespace com.welnora.module.pk {
    public class PKAreaItemModule {
        public const int AREA_ITEM_TYPE_MOVE = 1;
        public const int AREA_ITEM_TYPE_RANGE = 2;

        //区域类型 1 可移动区域 2 可攻击区域
        public int areaItemType=0;
        //区域所在的坐标
        public string coordinate;
        //区域移动前的坐标
        public string moveCoordinate;
    }
}

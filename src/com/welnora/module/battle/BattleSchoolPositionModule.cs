/*
 * A placement point by id, given as float X and Y coordinates.
 */
namespace com.welnora.module.battle
{
    /// <summary>
    /// 教官学堂放置兵种位置
    /// </summary>
    public class BattleSchoolPositionModule
    {
        public int id = 0;
        public float posX = 0;
        public float posY = 0;
    }
}

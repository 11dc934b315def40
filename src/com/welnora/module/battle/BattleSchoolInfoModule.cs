/*
 * Pairs a school stage id with a star count, both zero until set.
 */
namespace com.welnora.module.battle
{
    /// <summary>
    /// 教官学堂(模块通讯交互)
    /// </summary>
    public class BattleSchoolInfoModule
    {
        public int id = 0;
        public int star = 0;
    }
}

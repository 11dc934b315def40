/*
 * Configuration row for one school stage. bigId groups stages, and prevId refers to another stage
 * id. The row also holds difficulty and level numbers, commander experience for a win and a loss,
 * five output strings, and the spCost, winGold and clgTimes values.
 */
namespace com.welnora.module.battle
{
    /// <summary>
    /// 教官学堂
    /// </summary>
    public class BattleSchoolModule
    {
        public int dataType;
        public int bigId = 0;
        public int id = 0;
        public int prevId = 0;
        public string name;
        public int diffcult = 0;
        public int leveNum = 0;
        public int winCommanderExp = 0;
        public int failCommanderExp = 0;
        public string output1;
        public string output2;
        public string output3;
        public string output4;
        public string output5;
        public int spCost = 0;
        public int winGold = 0;
        public int clgTimes = 0;
    }
}

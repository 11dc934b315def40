/*
 * Resource paths for background music and sound effects, kept as static strings. They are grouped
 * into login and main music, battle music, army assembly and battle effects. The paths are
 * relative and carry no file extension. The fields are static but not readonly, so any code can
 * reassign a path at run time.
 */
using UnityEngine;

public class SoundData
{

    //音乐
    public static string MUSIC_LOGIN_SPEAK = "sounds/music/LoginA";
    public static string MUSIC_LOGIN = "sounds/music/LoginB";
    public static string MUSIC_MAIN = "sounds/music/Main";

    /// <summary>
    /// There are two battle music tracks, and callers choose between the _1 and _2 fields.
    /// </summary>
    public static string MUSIC_PK_1 = "sounds/music/TrackA";
    public static string MUSIC_PK_2 = "sounds/music/TrackB";
	//组装Army声音
	public static string SOUND_ASSEMBLE_ARMY_ANIMATION = "sounds/gameSound/ArmyNew";

    //战斗音效
    public static string SOUND_PK_ARMY_SELECT = "sounds/pkSound/ArmySel";         //选择的Army

    /// <summary>
    /// Attack sounds are split by unit kind, with three separate plane variants.
    /// </summary>
    public static string SOUND_PK_ATT_TANK = "sounds/pkSound/Att-Tank";         //攻击的Tank
    public static string SOUND_PK_ATT_PLANE_JG = "sounds/pkSound/Att-PlaneA";   //攻击的战机
    public static string SOUND_PK_ATT_PLANE_SD = "sounds/pkSound/Att-PlaneB";
    public static string SOUND_PK_ATT_PLANE_HY = "sounds/pkSound/Att-PlaneC";
    public static string SOUND_PK_ATT_ROBOT = "sounds/pkSound/Att-Robot";       //攻击的机器人
    public static string SOUND_PK_BEATTACK = "sounds/pkSound/ArmyCrit";         //被攻击

    public static string SOUND_PK_ARMY_BOOM = "sounds/pkSound/ArmyDel";         //小兵爆炸
    public static string SOUND_PK_COMMANDER_BOOM = "sounds/pkSound/CoDel";      //指挥官爆炸
    public static string SOUND_PK_COMMANDER_XP_FULL = "sounds/pkSound/CoLightning";      //指挥官XP满
    public static string SOUND_PK_COMMANDER_SKILL = "sounds/pkSound/CoSkill";   //指挥官加技能
    public static string SOUND_PK_ARMY_SKILL = "sounds/pkSound/ArmySkill";      //满足条件时闪烁

    public static string SOUND_PK_BUFF = "sounds/pkSound/ArmySkillA";           //BUFF 音效
    public static string SOUND_PK_DEBUFF = "sounds/pkSound/ArmySkillB";         //DEBUFF 音效

    /// <summary>
    /// These are the end-of-battle sounds for a win and a loss.
    /// </summary>
    public static string SOUND_PK_WIN = "sounds/pkSound/FightOverA";            //胜利
    public static string SOUND_PK_FAIL = "sounds/pkSound/FightOverB";           //失利

}

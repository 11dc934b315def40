/*
 * Holds the platform name keys that PlateformController and PlatformManager compare against
 * GameData.Instance.partnerPlatform, plus first-platform keys and platform ids.
 */
using UnityEngine;

public class PlatformInfo
{
    public static string FIRST_PLATFORM_NONE = "none";
    public static string FIRST_PLATFORM_LY = "ly";
    public static string FIRST_PLATFORM_YYB = "yyb";
	
	public static string PLATFORM_NONE = "none";
	public static string PLATFORM_DL = "dl";
	public static string PLATFORM_WDJ = "wdj";
	public static string PLATFORM_QH = "qh";
	public static string PLATFORM_BD = "bd";
    public static string PLATFORM_UC = "uc";
    public static string PLATFORM_MI = "mi";
    /// <summary>
    /// PLATFORM_YYB and FIRST_PLATFORM_YYB hold the same text.
    /// </summary>
    public static string PLATFORM_YYB = "yyb";

    //平台id
    public static string PLATID_NONE = "none";
    /// <summary>
    /// dl and wdj share this id, and both names also map to LengJingPlatform.
    /// </summary>
    public static string PLATID_DL = "@lj";
    public static string PLATID_WDJ = "@lj";
    public static string PLATID_QH = "360";
    public static string PLATID_BD = "91";
    public static string PLATID_UC = "uc";
    public static string PLATID_MI = "mi";
    public static string PLATID_QQ = "qq";
    public static string PLATID_WX = "wx";
}

/// <summary>
/// Player settings for music and sound, with session connect count, version and session id.
/// </summary>
public class GameSetting
{   
    public bool isMusic = true;
    public bool isSound = true;
    public int sessionConnectCount = 0;
    public string version = "1.0.0.1";
    public string sessionId = string.Empty;
}

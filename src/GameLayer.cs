/// <summary>
/// Layer numbers from 8 to 12, one for each kind of scene content.
/// </summary>
enum GameLayer
{
    MAPLAYER = 8,
    UILAYER = 9,/* NGUI */
    POPLAYER = 10,
    ADVLAYER = 11,
    FuncLayer = 12
}

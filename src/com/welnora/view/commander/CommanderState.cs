/*
 * Three commander states valued 1 to 3; the default value 0 names none.
 */
namespace com.welnora.view.commander
{
    public enum CommanderState
    {
        Type_解锁=1,
        Type_任命,
        Type_当前
    }
}

/*
 * Holds an array of attribute name strings and an array of float values; both start null.
 */
namespace com.welnora.module.army
{
    /// <summary>
    /// 战场前改造属性表
    /// </summary>
   public class ArmyRefineAttrModule
    {
       public string[] atts;
       public float[] attrFloats;
    }
}

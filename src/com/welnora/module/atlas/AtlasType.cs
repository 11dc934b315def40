namespace com.welnora.module.atlas
{
    /// <summary>
    /// Atlas categories. Skill and skillProp carry the same comment.
    /// </summary>
    public enum AtlasType
    {
        Commander,/*指挥官图鉴*/
        Element,/*军团元素图鉴*/
        Skill,/*技能属性图鉴*/
        skillProp/*技能属性图鉴*/
    }
}

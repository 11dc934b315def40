/// <summary>
/// An empty view component that adds no members to BaseMonoBehaviour.
/// </summary>
public class GetGoodsView:BaseMonoBehaviour {

}

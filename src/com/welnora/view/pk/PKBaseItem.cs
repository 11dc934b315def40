using UnityEngine;

namespace com.welnora.view.pk
{
	/// <summary>
	/// Base for battlefield items; itemType holds one of the ITEM_TYPE constants and
	/// itemId/coordinate/teamNum are set by the subclass when it loads.
	/// </summary>
	public class PKBaseItem : MonoBehaviour
	{
		/** 单位 类型 */
		public const int ITEM_TYPE_ARMY = 1;
		/** 队长 类型 */
		public const int ITEM_TYPE_COMMANDER = 2;
		/* 主基地 */
		public string itemId;
		/* 主基地 类型*/public int itemType;
		/** 坐标 */
		public string coordinate;
		/* 队伍 */
		public int teamNum;

		void Start ()
		{
		}
		
	}
}

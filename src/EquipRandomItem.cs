using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script showing how to equip a random item from the database to the object holding this script.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Items are only ever drawn from the first database in the list.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		// An empty list returns early, since Random.Range(0, 0) gives 0 and indexing would fail.
		if (items.Count == 0) return;

		int maxQualityCount = 12;
		int itemIndex = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[itemIndex];
		InvGameItem item = new InvGameItem(itemIndex, baseItem);
		// Quality is one of 0 to 11, because the integer maximum is excluded.
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQualityCount);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}

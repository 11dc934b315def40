// Stand-in for NGUI's inventory example, which the project's own copies of EquipItems,
// EquipRandomItem, InvAttachmentPoint, UIEquipmentSlot and UIStorageSlot (in src/) call: item
// templates (InvBaseItem) held by databases (InvDatabase), items made from them (InvGameItem), the
// items a character wears (InvEquipment), a row of stored items (UIItemStorage) and the slot that
// a click swaps with the item in hand (UIItemSlot).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item template: where it is worn and the levels an item made from it may have.</summary>
[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Head,
		Body,
		Hands,
		Feet,
		Trinket
	}

	[SerializeField] internal int id = 0;
	[SerializeField] internal Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

/// <summary>An item made from a template, with a quality and a level.</summary>
[Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Poor,
		Worn,
		Plain,
		Sturdy,
		Fine,
		Improved,
		Crafted,
		Superior,
		Rare,
		Epic,
		Legendary
	}

	[SerializeField] private int mBaseItemID;
	[NonSerialized] private InvBaseItem mBaseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	private InvGameItem()
	{
	}

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		mBaseItemID = id;
		mBaseItem = baseItem;
	}

	internal InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
			return mBaseItem;
		}
	}
}

/// <summary>A set of item templates; every enabled database is in list.</summary>
public class InvDatabase : MonoBehaviour
{
	private static readonly List<InvDatabase> all = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list
	{
		get { return all.ToArray(); }
	}

	private void OnEnable()
	{
		if (!all.Contains(this)) all.Add(this);
	}

	private void OnDisable()
	{
		all.Remove(this);
	}

	/// <summary>The template with that id in any database, or null.</summary>
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in all)
		{
			foreach (InvBaseItem item in db.items)
			{
				if (item != null && item.id == id) return item;
			}
		}
		return null;
	}
}

/// <summary>The items a character wears, one a slot.</summary>
public class InvEquipment : MonoBehaviour
{
	[SerializeField] private InvGameItem[] mItems = new InvGameItem[0];

	/// <summary>Wears the item in its template's slot; returns what was there.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>Puts the item (or nothing) in the slot and returns what was there; an item of another slot is refused and handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None) return item;
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
		int index = (int)slot - 1;
		if (mItems.Length <= index) Array.Resize(ref mItems, index + 1);
		InvGameItem previous = mItems[index];
		mItems[index] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		int index = (int)slot - 1;
		return index >= 0 && index < mItems.Length ? mItems[index] : null;
	}
}

/// <summary>Stored items by slot number.</summary>
public class UIItemStorage : MonoBehaviour
{
	[SerializeField] private List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		return slot >= 0 && slot < mItems.Count ? mItems[slot] : null;
	}

	/// <summary>Puts the item (or nothing) in the slot and returns what was there.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem previous = mItems[slot];
		mItems[slot] = item;
		return previous;
	}
}

/// <summary>A slot that shows an item; a click swaps the slot's item with the item in hand.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	private static InvGameItem mHeld;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	private void OnClick()
	{
		if (mHeld == null && observedItem == null) return;
		mHeld = Replace(mHeld);
	}
}

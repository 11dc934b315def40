using UnityEngine;

/// <summary>
/// Equipment slot using InvEquipment (sample implementation). If you put this on something that has an InvEquipment parents,
/// it will be used correctly, otherwise you must point to it externally.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// With no equipment assigned, the slot shows no item.
	/// </summary>
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }
	/// <summary>
	/// Without equipment, the offered item is handed back unchanged, so nothing is equipped.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}

using UnityEngine;

/// <summary>
/// Example script showing how to equip the rendered avatar with a random set of items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			
			// The component is added if it is missing, so equipped items always have somewhere to
			// go.
			if (eq == null)
			{
				eq = gameObject.AddComponent<InvEquipment>();
			}

			int maxQualityCount = 12;
			for(int i = 0, imax = itemIDs.Length; i < imax; i++)
			{
				int itemID = itemIDs[i];
				// Unknown IDs are logged and skipped without stopping the rest of the list.
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					// Integer Random.Range excludes its maximum, so quality is one of 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQualityCount);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + itemID);
				}
			}
		}

		// We no longer need this script, so we can destroy it
		Destroy(this);
	}
}

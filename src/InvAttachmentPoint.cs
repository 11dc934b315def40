using UnityEngine;

/// <summary>
/// Attachment points are meant to be children of your avatar's model. Their purpose is to mark where individual hats, backpacks
/// shoulder pads and other item attachments should go. When you put this script on a child object of your avatar's skeleton,
/// all items equipped to the avatar will automatically find their own attachment points and snap to them.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Attachment point's slot -- used to look up the appropriate prefab in the item if it has more than one to chose from.
	/// </summary>

	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Call this function to attach the specified prefab to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again keeps the current child instead of rebuilding it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// The old model goes first; passing null only clears the point.
			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;

				Transform myTrans = mChild.transform;
				// After parenting, the local values are reset so the model takes the point's exact
				// position, rotation and scale.
				myTrans.parent = t;
				myTrans.localPosition = Vector3.zero;
				myTrans.localRotation = Quaternion.identity;
				myTrans.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}

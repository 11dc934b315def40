using DG.Tweening;
using UnityEngine;

/// <summary>
/// Turns a card over: the back turns away edge-on, then the front turns in, each in duration
/// seconds.
/// </summary>
public class RotationTool
{
	public float duration = 0.5f;
	private GameObject front;
	private GameObject back;

	/// <summary>
	/// Shows the back; the front waits edge-on.
	/// </summary>
	public void showEffact(GameObject front, GameObject back)
	{
		this.front = front;
		this.back = back;
		back.transform.localEulerAngles = Vector3.zero;
		front.transform.localEulerAngles = new Vector3(0, 90, 0);
	}

	public void PlayPositive()
	{
		Sequence turn = DOTween.Sequence();
		turn.Append(back.transform.DORotate(new Vector3(0, 90, 0), duration));
		turn.Append(front.transform.DORotate(Vector3.zero, duration));
	}
}

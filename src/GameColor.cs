/*
 * Holds Unity RGB colours for enabled, disabled and diamond-enabled buttons; alpha defaults to
 * one.
 */
using UnityEngine;

public class GameColor {
	//按钮可用颜色
	public Color btnEnableColor = new Color(1f, 0.9f, 0.3f);
	//按钮不可用颜色
	public Color btnDisableColor = new Color(0.8f, 0f, 0f);
	//钻石按钮可用颜色
	public Color btnDiamondEnableColor = new Color(1f, 0.72f, 1f);
}

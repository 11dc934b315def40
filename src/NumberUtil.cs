/*
 * Number conversion helpers; the string ones return 0 for null or empty text and otherwise let
 * Convert throw on text that is not a number.
 */
using System;

internal class NumBerUtil
{

	public NumBerUtil ()
	{

	}

	public static float IntToFloat (int v)
	{
		return Convert.ToSingle (v.ToString ());
	}

	public static Int32 FloatToInt (float v)
	{
		return Convert.ToInt32 (v);
	}

	public static Int32 StringToInt (string v)
	{
		if (v == string.Empty || v == null) {
			return 0;
		}
		return Convert.ToInt32 (v);
	}

	public static float StringToFloat (string v)
	{
		if (v == string.Empty || v == null) {
			return 0;
		}
		return Convert.ToSingle (v);
	}

}

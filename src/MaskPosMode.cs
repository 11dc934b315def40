/*
 * Anchor positions for a mask: the centre or one of four corners.
 */
using UnityEngine;

public enum MaskPosMode
{
    Center = 0,
    LeftButtom = 1,
    LeftTop = 2,
    RightTop = 3,
    RightButtom = 4,
}

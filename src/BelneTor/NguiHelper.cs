/*
 * Converts sizes between screen pixels and NGUI units by the ratio of the UIRoot's activeHeight to
 * Screen.height, rounding up.
 */
using UnityEngine;

namespace BelneTor
{
    public static class NguiHelper
    {
        public static void ComputeNguiWidthHeight(UIRoot root, out int width, out int height)
        {
            if (root != null)
            {
                // Height becomes the design height, and width keeps the screen's aspect. For
                // example, activeHeight 360 on 1280x720 gives a scale of 0.5, height 360 and width
                // 640. A null root returns pixels.
                float fDesignHeight = root.activeHeight;
                float fScale = fDesignHeight / Screen.height;
                height = Mathf.CeilToInt(Screen.height * fScale);
                width = Mathf.CeilToInt(Screen.width * fScale);
            }
            else
            {
                height = Screen.height;
                width = Screen.width;
            }
        }

        /// <summary>
        /// 屏幕坐标 -> NGUI坐标（搞不懂原理）
        /// </summary>
        public static int screenSize2nguiSize(UIRoot root, float screenSize)
        {
            float fScale = (float)root.activeHeight / Screen.height;
            return Mathf.CeilToInt(screenSize * fScale);
        }

        /// <summary>
        /// NGUI坐标 -> 屏幕坐标（搞不懂原理）
        /// </summary>
        public static int nguiSize2screenSize(UIRoot root, float nguiSize)
        {
            // This uses the inverse ratio; because both directions round up, a round trip can grow
            // by one.
            float fScale = (float)Screen.height / root.activeHeight;
            return Mathf.CeilToInt(nguiSize * fScale);
        }
    }
}

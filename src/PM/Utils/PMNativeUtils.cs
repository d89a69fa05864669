using System;
using UnityEngine;

namespace PM.Utils
{
    /// <summary>
    /// Facts about the device the game runs on.
    /// </summary>
    public static class PMNativeUtils
    {
        /// <summary>
        /// A device counts as a tablet when its screen diagonal is 7 inches or more.
        /// </summary>
        public static bool IsTablet()
        {
            double diagonalPixels = Math.Sqrt((double)Screen.width * Screen.width + (double)Screen.height * Screen.height);
            return diagonalPixels / Screen.dpi >= 7;
        }
    }
}

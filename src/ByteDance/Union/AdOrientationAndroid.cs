/*
 * Maps AdOrientation to the integer codes sent to Android: Vertical is 1, Horizontal is 2.
 */
using System;

namespace ByteDance.Union
{
    internal static class AdOrientationAndroid
    {
        public static int ToAndroid(this AdOrientation orientation)
        {
            switch (orientation)
            {
                case AdOrientation.Vertical: return 1;
                case AdOrientation.Horizontal: return 2;
                // Any other value, such as a cast integer, throws rather than sending an unmapped
                // code.
                default: throw new NotSupportedException($"Unknown AdOrientation:{orientation}");
            }
        }
    }
}

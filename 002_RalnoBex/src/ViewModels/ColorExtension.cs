/*
 * Sorts a colour's grey level into a GrayscaleMode, and lets the luminance mode decide which side
 * of the middle it lands on.
 */
using System.Windows.Media;

namespace RalnoBex.ViewModels
{
    internal static class ColorExtension
    {
        public static GrayscaleMode GetGrayscaleMode(this Color c, LuminanceMode mode)
        {
            byte v = c.GetDesaturateValue();

            // Below 128 the colour counts as dark. Light mode forces Bright; otherwise values
            // under 32 are Darkest. R=200, G=100, B=50 gives (200+50)/2 = 125, which is Dark.
            if (v < 128)
            {
                if (mode == LuminanceMode.Light)
                    return GrayscaleMode.Bright;
                else if (v < 32)
                    return GrayscaleMode.Darkest;
                return GrayscaleMode.Dark;
                
            }
            else
            {
                // From 128 up the colour counts as bright. Dark mode forces Dark; otherwise 248
                // and above is Brightest, as white (255) is.
                if (mode == LuminanceMode.Dark)
                    return GrayscaleMode.Dark;
                else if (v < 248)
                    return GrayscaleMode.Bright;
                return GrayscaleMode.Brightest;
            }
        }

        /// <summary>
        /// The grey value of a desaturated colour: the middle of its brightest and darkest channels.
        /// </summary>
        public static byte GetDesaturateValue(this Color c)
            => (byte)((Math.Max(c.R, Math.Max(c.G, c.B)) + Math.Min(c.R, Math.Min(c.G, c.B))) / 2);
    }
}

/*
 * Converts a size in density-independent pixels into device pixels using the display metrics of
 * the given context.
 */
using Android.Content;
using Android.Util;
using evrenix.mobility.Touch;

namespace evrenix.evrenixTouch.Tools
{
    public static class EvrenixAndroidTools
    {
        /// <summary>
        /// Convert dip to pixels.
        /// also consult http://developer.android.com/guide/practices/screens_support.html
        /// </summary>
        /// <returns>Value in pixels.</returns>
        /// <param name="dip">Value in dip (Density Independent Pixel).</param>
        public static int DipToPixels(float dip, Context context)
        {
            // A negative size or a null context gives 0 instead of throwing.
            if (dip < 0 || context == null)
                return 0;
            // The fraction is dropped: 10 dip at density 1.5 gives 15, and 1 dip at density 0.75
            // gives 0.
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dip, context.Resources.DisplayMetrics);
        }
    }

}

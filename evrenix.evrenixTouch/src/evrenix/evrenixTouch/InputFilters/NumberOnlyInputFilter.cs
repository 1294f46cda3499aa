using System;

using Android.Text;
using Android.Text.Method;
using Java.Lang;

namespace evrenix.evrenixTouch.InputFilters
{
    public class NumberOnlyInputFilter : Java.Lang.Object, Android.Text.IInputFilter
    {
        private string acceptCharacterSet = "0123456789-";


        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, Android.Text.ISpanned dest, int dstart, int dend)
        {
            // Only single-character input is checked. Longer chunks, such as pasted text, pass
            // unchanged. Returning null keeps the input, and returning an empty string drops it.
            if (source != null && !acceptCharacterSet.Contains(source?.ToString() ?? "") && source.Length() < 2)
            {
                return new Java.Lang.String(string.Empty);
            }
            return null;
        }
    }

    /// <summary>
    /// Same rule as above, but also allows a space and the decimal separator, a dot or the comma
    /// a French keyboard types (CustomDecimalEntry reads both as the decimal point).
    /// </summary>
    public class NumberSpecialCharacterInputFilter : Java.Lang.Object, Android.Text.IInputFilter
    {
        private string acceptCharacterSet = "0123456789.,- ";
        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, Android.Text.ISpanned dest, int dstart, int dend)
        {
            if (source != null && !acceptCharacterSet.Contains(source?.ToString() ?? "") && source.Length() < 2)
            {
                return new Java.Lang.String(string.Empty);
            }
            return null;
        }
    }
}

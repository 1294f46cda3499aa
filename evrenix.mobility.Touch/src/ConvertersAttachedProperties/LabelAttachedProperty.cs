/*
 * Attached property that turns a label into a link: each change of ClickableLabel replaces the tap
 * recognizer it owns, tagged by ClassId, and a tap opens the stored address with the device.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ConvertersAttachedProperties
{
    /// <summary>
    /// ClickableLabel: a link (web address) attached to a label; tapping the label opens it.
    /// An empty value leaves the label plain.
    /// </summary>
    public static class LabelAttachedProperty
    {
        public static readonly BindableProperty ClickableLabelProperty = BindableProperty.CreateAttached("ClickableLabel", typeof(string), typeof(LabelAttachedProperty), null, propertyChanged: OnClickableLabelChanged);

        public static string GetClickableLabel(BindableObject view)
        {
            return (string)view.GetValue(ClickableLabelProperty);
        }

        public static void SetClickableLabel(BindableObject view, string value)
        {
            view.SetValue(ClickableLabelProperty, value);
        }

        private static void OnClickableLabelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Set on anything but a Label, the value is stored and otherwise ignored.
            if (!(bindable is Label label))
                return;

            // Removing earlier recognizers with this ClassId keeps one tap handler per label
            // however often the value changes; ToList copies them first because the collection
            // changes inside the loop.
            foreach (var old in label.GestureRecognizers.OfType<TapGestureRecognizer>().Where(g => g.ClassId == "ClickableLabel").ToList())
                label.GestureRecognizers.Remove(old);

            string link = newValue as string;
            if (string.IsNullOrWhiteSpace(link))
                return;

            var tap = new TapGestureRecognizer { ClassId = "ClickableLabel" };
            tap.Tapped += (sender, e) =>
            {
                // The address is checked only on tap: a relative or malformed one leaves the tap
                // doing nothing.
                if (Uri.TryCreate(link, UriKind.Absolute, out Uri uri))
                    Device.OpenUri(uri);
            };
            label.GestureRecognizers.Add(tap);
            label.TextDecorations = TextDecorations.Underline;
        }
    }
}

/*
 * Copies IsGrouped into ListView.IsGroupingEnabled from the property-changed callback, giving
 * grouping a bindable on/off switch.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// ListView whose grouping is switched by IsGrouped.
    /// </summary>
    public class GroupedListView : ListView
    {
        /// <summary>
        /// The callback fires only on a change, so IsGroupingEnabled is untouched until IsGrouped
        /// first differs from false.
        /// </summary>
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(GroupedListView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((GroupedListView)bindable).IsGroupingEnabled = (bool)newValue);

        public bool IsGrouped
        {
            get { return (bool)GetValue(IsGroupedProperty); }
            set { SetValue(IsGroupedProperty, value); }
        }
    }
}

// Stand-in for Xamarin.Forms.DebugRainbows.DebugRainbow: the layout-debugging switches a page sets.
// ShowColors on gives the page's views (those it holds at that moment) random background colours,
// so their bounds can be seen; ShowGrid is kept for a platform that draws a grid over the page
// (the host draws none).
using System;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.Forms.DebugRainbows
{
    public static class DebugRainbow
    {
        static readonly Random random = new Random();

        public static readonly BindableProperty ShowColorsProperty =
            BindableProperty.CreateAttached("ShowColors", typeof(bool), typeof(DebugRainbow), false, propertyChanged: OnShowColorsChanged);

        public static readonly BindableProperty ShowGridProperty =
            BindableProperty.CreateAttached("ShowGrid", typeof(bool), typeof(DebugRainbow), false);

        public static bool GetShowColors(BindableObject bindable) => (bool)bindable.GetValue(ShowColorsProperty);

        public static bool GetShowGrid(BindableObject bindable) => (bool)bindable.GetValue(ShowGridProperty);

        static void OnShowColorsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue || !(bindable is Element element))
                return;
            foreach (var view in element.Descendants().OfType<VisualElement>())
                view.BackgroundColor = Color.FromRgb(random.Next(256), random.Next(256), random.Next(256));
        }
    }
}

using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace evrenix.evrenixTouch
{
    /// <summary>
    /// The app's Android resources that its code reads by id (values/colors.xml, the drawables and
    /// the two layouts of Resources/), handed to the device's resource table at start.
    /// </summary>
    public static class ResourceTable
    {
        public static void Register()
        {
            Resources.Colors[Resource.Color.azuraEvrenix] = unchecked((int)0xFF007CF8);
            Resources.Colors[Resource.Color.marineEvrenix] = unchecked((int)0xFF06306A);
            Resources.Colors[Resource.Color.placeHolder] = unchecked((int)0xFFD3D3D3);
            Resources.Colors[Resource.Color.white] = unchecked((int)0xFFFFFFFF);

            Resources.Drawables[Resource.Drawable.RedBorderDrawable] = () => Border(unchecked((int)0xFFE24062));
            Resources.Drawables[Resource.Drawable.bordered_editor] = () => Border(unchecked((int)0xFFEEF0F4));

            LayoutInflater.Layouts[Resource.Layout.TimePickerDialog] = context =>
            {
                var layout = new LinearLayout(context);
                layout.AddView(new NumberPicker(context) { Id = Resource.Id.HoursNumberPicker });
                layout.AddView(new NumberPicker(context) { Id = Resource.Id.MinutesNumberPicker });
                return layout;
            };
            LayoutInflater.Layouts[Resource.Layout.customTab] = context =>
            {
                var layout = new LinearLayout(context);
                layout.AddView(new ImageView(context) { Id = Resource.Id.tabIcon });
                layout.AddView(new TextView(context) { Id = Resource.Id.tabLabel });
                return layout;
            };
        }

        /// <summary>A rectangle with a 3 px stroke of the given colour.</summary>
        static Drawable Border(int color)
        {
            var shape = new GradientDrawable();
            shape.SetStroke(3, new ColorStateList(new[] { new int[0] }, new[] { color }));
            return shape;
        }
    }
}

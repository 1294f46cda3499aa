using Android.Content;
using Android.Views;
using evrenix.evrenixTouch.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(evrenix.mobility.Touch.CustomControls.CustomComplementsListView), typeof(CustomComplementsListViewRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomComplementsListViewRenderer : ListViewRenderer
    {
        public CustomComplementsListViewRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// The base layout runs only when the bounds changed. Passes with unchanged bounds skip
        /// laying out the list's children.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            if (changed)
            {
                base.OnLayout(changed, l, t, r, b);
            }
        }
    }
}

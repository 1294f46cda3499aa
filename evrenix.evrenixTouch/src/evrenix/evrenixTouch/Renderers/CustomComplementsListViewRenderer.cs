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
        /// The base layout runs on every pass, so rows added or resized within unchanged bounds
        /// are laid out again.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
        }
    }
}

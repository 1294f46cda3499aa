/*
 * Android list view renderer registered for CustomCleanListView. Both overrides only call the base
 * renderer, so the native list behaves exactly as the stock ListViewRenderer makes it.
 */
using Android.Content;
using Android.Views;
using evrenix.evrenixTouch.Renderers;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomCleanListView), typeof(CustomCleanListViewRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomCleanListViewRenderer : ListViewRenderer
    {
        public CustomCleanListViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
    }
}

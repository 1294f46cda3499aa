/*
 * Android renderer for CustomTappedStackLayout that gives touch feedback and forwards taps. A
 * touch handler switches the native background to TappedBackgroundColor on press, and back to
 * BackgroundColor on release, scroll or cancel. Click and LongClick call the element's
 * ExecuteClickCommand and ExecutePressCommand.
 */
using System;
using Android.Content;
using Android.Views;
using evrenix.mobility.Touch.CustomControls;
using evrenix.evrenixTouch.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomTappedStackLayout), typeof(CustomTappedStackLayoutRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    class CustomTappedStackLayoutRenderer : VisualElementRenderer<Xamarin.Forms.StackLayout>
    {
        public CustomTappedStackLayoutRenderer(Context context) : base(context)
        {
            this.Touch += (object sender, TouchEventArgs e) =>
            {
                if (e.Event.Action == MotionEventActions.Down)
                {
                    var customColor = ((CustomTappedStackLayout)this.Element).TappedBackgroundColor;
                    ((VisualElementRenderer<Xamarin.Forms.StackLayout>)sender).SetBackgroundColor(((CustomTappedStackLayout)this.Element).TappedBackgroundColor.ToAndroid());
                }
                // Any of these three actions ends the visual press, so a drag or an interrupted
                // gesture also restores the normal color.
                if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Scroll || e.Event.Action == MotionEventActions.Cancel)
                {
                    var customColor = ((CustomTappedStackLayout)this.Element).BackgroundColor;
                    ((VisualElementRenderer<Xamarin.Forms.StackLayout>)sender).SetBackgroundColor(((CustomTappedStackLayout)this.Element).BackgroundColor.ToAndroid());
                }
                // Leaving the touch unhandled lets the view's own click and long-click detection
                // see the same events, so the color feedback and the commands both work.
                e.Handled = false;

            };
            this.LongClick += OnLongCLick;
            this.Click += OnClick;
        }

        /// <summary>
        /// A click that arrives with no Element attached is ignored.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            if (Element != null)
                ((CustomTappedStackLayout)Element).ExecuteClickCommand();
        }

        void OnLongCLick(object sender, LongClickEventArgs e)
        {
            if (Element != null)
                ((CustomTappedStackLayout)Element).ExecutePressCommand();
        }
    }
}

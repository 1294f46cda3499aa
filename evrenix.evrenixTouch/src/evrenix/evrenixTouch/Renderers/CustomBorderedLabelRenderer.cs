/*
 * Android renderer for CustomBorderedLabel that shows the RedBorderDrawable background only while
 * the label's IsValid is false and removes it otherwise. The check runs on attach and after every
 * property change, so toggling IsValid switches the border on or off.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using AndroidX.Core.Content;
using evrenix.evrenixTouch.Renderers;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomBorderedLabel), typeof(CustomBorderedLabelRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
	public class CustomBorderedLabelRenderer : LabelRenderer
	{
		public CustomBorderedLabelRenderer(Android.Content.Context context) : base(context)
		{
		}

		public object UITextBorderStyle { get; private set; }

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
		{
			base.OnElementChanged(e);
			DrawRedBorder();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		 	base.OnElementPropertyChanged(sender, e);
			DrawRedBorder();	
		}

		private void DrawRedBorder()
		{
			// Element is cast to CustomBorderedLabel. When the label is valid, the else branch
			// sets a null background, which removes a border left from an earlier invalid state.
			if (Control != null && !((CustomBorderedLabel)Element).IsValid)
			{
				Control.Background = AndroidX.Core.Content.Resources.ResourcesCompat.GetDrawable(Resources, Resource.Drawable.RedBorderDrawable, null);	
			}
			else if (Control != null)
			{
				Control.Background = null;
			}
		}
	}
}

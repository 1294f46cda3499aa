/*
 * Android renderer for CustomBorderedEntry that keeps the stock entry renderer and replaces the
 * native control's background with the RedBorderDrawable resource. The border is applied when the
 * element attaches and again after every property change, so a background set by the base renderer
 * during an update is overwritten.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using AndroidX.Core.Content;
using evrenix.evrenixTouch.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(evrenix.mobility.Touch.CustomControls.CustomBorderedEntry), typeof(CustomBorderedEntryRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
	/// <summary>
	/// Every CustomBorderedEntry gets the red border drawable as its background, whatever its state.
	/// </summary>
	public class CustomBorderedEntryRenderer : EntryRenderer
	{
		public CustomBorderedEntryRenderer(Android.Content.Context context) : base(context)
		{
		}

		public object UITextBorderStyle { get; private set; }

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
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
			// Control is null until the base renderer has created the native view, and in that
			// case the call does nothing.
			if (Control != null)
			{
				Control.Background = AndroidX.Core.Content.Resources.ResourcesCompat.GetDrawable(Resources, Resource.Drawable.RedBorderDrawable, null);	
			}
		}
	}
}

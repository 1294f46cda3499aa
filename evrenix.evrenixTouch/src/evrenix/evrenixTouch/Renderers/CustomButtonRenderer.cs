/*
 * Android button renderer for CustomButton that maps its HorizontalTextAlignment onto the native
 * button's gravity, with AlignmentHelper doing the mapping. Alignment is applied when a new
 * element attaches, and again only when the horizontal or vertical alignment property changes.
 */
using Android.Content;
using evrenix.mobility.Touch.CustomControls;
using evrenix.evrenixTouch.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly:Xamarin.Forms.ExportRenderer(typeof(evrenix.mobility.Touch.CustomControls.CustomButton), typeof(CustomButtonRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
	public class CustomButtonRenderer : ButtonRenderer
	{
		public CustomButtonRenderer(Context context) : base(context) 
        {
        }

		/// <summary>
		/// Hides the base Element with a CustomButton-typed view, so an element of any other Button
		/// type fails this cast.
		/// </summary>
		public new CustomButton Element
		{
			get
			{
				return (CustomButton)(base.Element);
			}
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				return;

			SetTextAlignment();
        }

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == CustomButton.HorizontalTextAlignmentProperty.PropertyName
				|| e.PropertyName == CustomButton.VerticalTextAlignmentProperty.PropertyName)
			{
				SetTextAlignment();
			}
		}

		public void SetTextAlignment()
		{
			// Only the horizontal value is read, so a change to the vertical alignment reapplies
			// the same gravity.
			Control.Gravity = Element.HorizontalTextAlignment.ToHorizontalGravityFlags();
		}
	}

	public static class AlignmentHelper
	{
		public static Android.Views.GravityFlags ToHorizontalGravityFlags(this Xamarin.Forms.TextAlignment alignment)
		{
			// Center maps to Center on both axes and End maps to Right. Start, or any other value,
			// falls through to Left.
			switch (alignment)
			{
				case Xamarin.Forms.TextAlignment.Center:
					return Android.Views.GravityFlags.Center;
				case Xamarin.Forms.TextAlignment.End:
					return Android.Views.GravityFlags.Right;
				default:
					return Android.Views.GravityFlags.Left;
			}
		}
	}
}

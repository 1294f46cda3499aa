/*
 * Handles the template's photo buttons: each walks from the clicked button up two parents to a
 * layout and, when that layout's second child is a FormsImageEditor, captures or deletes its
 * comment photo.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
	public partial class DetailInterventionTemplates : ResourceDictionary
	{
		public DetailInterventionTemplates()
		{
			InitializeComponent();

		}


		private async void buttonCapture_Clicked(object sender, EventArgs e)
		{
			var button = (Button)sender;
			var view1 = (View)button.Parent;
			var view2 = (Layout<View>)view1.Parent;
			// The editor is looked up at fixed index 1, so it must be the layout's second child;
			// any other child there makes the click do nothing.
			var image = view2.Children[1];
			if (image is FormsImageEditor)
			{
				await (image as FormsImageEditor).CaptureCommentPhoto();
			}
		}

		private void DeletePhotoButton_Clicked(object sender, EventArgs e)
		{
			var button = (Button)sender;
			var view1 = (View)button.Parent;
			var view2 = (Layout<View>)view1.Parent;
			var image = view2.Children[1];
			if (image is FormsImageEditor)
			{
				(image as FormsImageEditor).DeletePhoto();
			}
		}
	}
}

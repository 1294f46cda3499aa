/*
 * Sets up an image-editing screen. Init takes the last path segment as the title, keeps the file
 * name and callback, and loads the same file twice: once as a displayable image and once as EXIF
 * data.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using tools;
using System.Threading.Tasks;
using core;
using System.Runtime.CompilerServices;
using ExifLibrary;
using evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.ViewModels
{
	public class ImageEditorViewModel : ViewModelBase
	{

		public CameraCapturedDelegate ImageEdited { get; set; }
		public string FileName { get; private set; }

		public ImageFile ExifImageData { get; set; }
		public ImageEditorViewModel()
		{
		}
		
		private ImageSource image = null;
		public ImageSource Image
		{
			get { return image; }
			set
			{
				SetProperty(ref image, value);
			}
		}

		public Task Init(string fileName, CameraCapturedDelegate imageEdited)
		{
			// Splits on backslash on UWP and on slash elsewhere, so "dir/sub/photo.jpg" gives the
			// title "photo.jpg".
			var parse = Device.RuntimePlatform.Equals(Device.UWP) ? fileName.Split('\\') : fileName.Split('/');
			Title = parse[parse.Length - 1];
			FileName = fileName;
			ImageEdited = imageEdited;
			Image = ImageSource.FromFile(fileName);
			ExifImageData = ImageFile.FromFile(fileName);
			return base.Init();
		}
	}
}

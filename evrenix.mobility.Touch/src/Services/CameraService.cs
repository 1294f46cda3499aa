/*
 * Wraps the Plugin.Media photo and video picking and capture calls behind ICameraService and
 * starts the plugin's initialization from the constructor. Capture methods first run a device
 * capability check. Photo methods can route the chosen file's path to an editor page or callback
 * instead of returning it.
 */
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;

namespace evrenix.mobility.Touch.Services

{

	public class CameraService:ICameraService
	{
		public CameraService()
		{
			Initialize();
		}

		private async void Initialize()
		{
			await CrossMedia.Current.Initialize();


		}
		/// <summary>
		/// Shows a localized alert and returns false if the camera is missing or either photo or
		/// video capture is unsupported, so a device without video capture also blocks TakePhoto.
		/// </summary>
		private bool CheckTakePermission()
		{
			if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsTakeVideoSupported)
			{

				UserDialogs.Instance.Alert(evrenix.mobility.Touch.Cultures.Trad.camera_not_available_message, evrenix.mobility.Touch.Cultures.Trad.permission_denied);

				return false;
			}
			return true;

		}
		public async Task<MediaFile> PickPhoto(bool editable = true,core.CameraCapturedDelegate d=null)
		{
			



			var file = await CrossMedia.Current.PickPhotoAsync();



			// With editing on and a callback given, the path goes to the image editor page, or
			// straight to the callback on UWP, and the caller gets null. A null file skips this
			// and is returned as is.
			if (editable && d!=null && file!=null)
			{
				if (!Xamarin.Forms.Device.RuntimePlatform.Equals("UWP"))
				{
					AbstractAppManager.Instance.PresentContentPage<ViewModels.ImageEditorViewModel>(file.Path, d);
				}
				else
				{
					d(file.Path);
				}
				return null;
			}

			return file;

		}

		public async Task<MediaFile> PickVideo()
		{

			var file = await CrossMedia.Current.PickVideoAsync();

			return file;

		}

		public async Task<MediaFile> TakePhoto(string directoryName="Pictures",string fileName="",bool editable=true,core.CameraCapturedDelegate d=null)
		{
			if (!CheckTakePermission()) return null;
			// An empty name becomes a yyyyMMdd_HHmmss timestamp plus .jpg. The extension check is
			// case-sensitive: "photo" becomes "photo.jpg", "photo.png" is kept, "photo.JPG"
			// becomes "photo.JPG.jpg".
			var fileNameInstance = string.IsNullOrEmpty(fileName) ? System.DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture)+".jpg" : fileName;
			if(!fileNameInstance.EndsWith(".jpg") && !fileNameInstance.EndsWith(".png"))
			{
				fileNameInstance += ".jpg";
			}
			var options = new StoreCameraMediaOptions
			{
				Directory = directoryName,
				Name = fileNameInstance, 
				CompressionQuality=70,
				DefaultCamera=CameraDevice.Rear,
				SaveToAlbum=true,
				PhotoSize=PhotoSize.Large
			};

			var file = await CrossMedia.Current.TakePhotoAsync(options);



			if (file == null) return null;
			if (editable && d!=null)
			{
				if (!Xamarin.Forms.Device.RuntimePlatform.Equals("UWP"))
				{
					AbstractAppManager.Instance.PresentContentPage<ViewModels.ImageEditorViewModel>(file.Path, d);
				}
				else
				{
					d(file.Path);
				}
				return null;
			}

			return file;

		}


		public async Task<MediaFile> TakeVideo(string directoryName = "Movies", string fileName = "")
		{
			if (!CheckTakePermission()) return null;
			// Unlike TakePhoto, a name the caller supplies gets no extension appended.
			var options = new StoreVideoOptions
			{
				Directory = directoryName,
				Name = string.IsNullOrEmpty(fileName) ? System.DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture)+".mp4" : fileName,
				CompressionQuality=80,
				DefaultCamera = CameraDevice.Rear,
				SaveToAlbum = true,
				Quality=VideoQuality.High
			};

			var file = await CrossMedia.Current.TakeVideoAsync(options);



			if (file == null) return null;
			return file;

		}
	}
}

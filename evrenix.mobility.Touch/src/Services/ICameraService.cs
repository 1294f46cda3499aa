/*
 * Abstracts taking or picking photos and videos, each returning a MediaFile task. Photo calls take
 * an editable flag and an optional core.CameraCapturedDelegate. Capture calls default to the
 * Pictures and Movies directories with an empty file name.
 */
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace evrenix.mobility.Touch.Services
{
    /// <summary>
    /// Takes or picks photos and videos (CameraService).
    /// </summary>
    public interface ICameraService
    {
        Task<MediaFile> PickPhoto(bool editable = true, core.CameraCapturedDelegate d = null);

        Task<MediaFile> PickVideo();

        Task<MediaFile> TakePhoto(string directoryName = "Pictures", string fileName = "", bool editable = true, core.CameraCapturedDelegate d = null);

        Task<MediaFile> TakeVideo(string directoryName = "Movies", string fileName = "");
    }
}

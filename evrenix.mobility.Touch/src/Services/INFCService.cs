/*
 * Contract for starting and stopping NFC listening and handling a received tag in one global
 * callback.
 */
using core;
using Plugin.NFC;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Services
{
    public interface INFCService
    {
        void OnNFCMessageReceivedGlobal(ITagInfo tagInfo);
        void StartListening();
        void StopListening();
    }
}

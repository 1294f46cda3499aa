using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using Plugin.NFC;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Services
{
    /// <summary>
    /// Listens for NFC tags outside the forms that read one themselves. A tag read there is
    /// published through MessagingCenter (message "OnNFCMessageReceivedGlobal", the tag as
    /// argument); a tag holding nothing is reported to the user.
    /// </summary>
    public class NFCService : INFCService
    {
        public void OnNFCMessageReceivedGlobal(ITagInfo tagInfo)
        {
            if (tagInfo == null || string.IsNullOrEmpty(tagInfo.SerialNumber))
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.nfc_aucun_enregistrement_texte.UpperFirstChar());
                return;
            }
            MessagingCenter.Send<INFCService, ITagInfo>(this, nameof(OnNFCMessageReceivedGlobal), tagInfo);
        }

        public void StartListening()
        {
            if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable && CrossNFC.Current.IsEnabled)
            {
                CrossNFC.Current.OnMessageReceived += OnNFCMessageReceivedGlobal;
                CrossNFC.Current.StartListening();
            }
        }

        public void StopListening()
        {
            if (CrossNFC.IsSupported)
            {
                CrossNFC.Current.OnMessageReceived -= OnNFCMessageReceivedGlobal;
                CrossNFC.Current.StopListening();
            }
        }
    }
}

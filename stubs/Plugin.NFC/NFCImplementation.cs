// Stands in for the device implementation of Plugin.NFC (package Plugin.NFC). This machine has no
// reader: a tag is "read" when the host sends the MessagingCenter message "AndroidHost.Nfc" with
// the tag's id (sender typed object, argument string: hexadecimal digits are taken as the
// identifier's bytes, other text as its UTF-8 bytes). Each one raises OnMessageReceived; without
// such a message it is never raised. The reader listens from the start; StopListening stops it
// until StartListening.
using System;
using System.Text;
using Xamarin.Forms;

namespace Plugin.NFC
{
    public class NFCImplementation : INFC
    {
        public const string HostMessage = "AndroidHost.Nfc";

        public NFCImplementation()
        {
            StartListening();
        }

        bool listening;

        public void StartListening()
        {
            if (listening) return;
            listening = true;
            MessagingCenter.Subscribe<object, string>(this, HostMessage, (sender, id) => OnMessageReceived?.Invoke(new TagInfo(id)));
        }

        public void StopListening()
        {
            listening = false;
            MessagingCenter.Unsubscribe<object, string>(this, HostMessage);
        }

        public bool IsAvailable => true;
        public bool IsEnabled => true;

        public event TagInfoReceivedEventHandler OnMessageReceived;
    }

    public class TagInfo : ITagInfo
    {
        public TagInfo(string id)
        {
            try
            {
                Identifier = Convert.FromHexString(id);
            }
            catch (FormatException)
            {
                Identifier = Encoding.UTF8.GetBytes(id);
            }
            SerialNumber = Convert.ToHexString(Identifier);
        }

        public byte[] Identifier { get; }
        public string SerialNumber { get; }
    }
}

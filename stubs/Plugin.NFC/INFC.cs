// Stands in for Plugin.NFC.INFC and ITagInfo (package Plugin.NFC): the members the app uses.
namespace Plugin.NFC
{
    public delegate void TagInfoReceivedEventHandler(ITagInfo tagInfo);

    public interface INFC
    {
        bool IsAvailable { get; }
        bool IsEnabled { get; }
        event TagInfoReceivedEventHandler OnMessageReceived;
        void StartListening();
        void StopListening();
    }

    public interface ITagInfo
    {
        /// <summary>The tag's identifier bytes.</summary>
        byte[] Identifier { get; }

        /// <summary>The identifier in upper-case hexadecimal.</summary>
        string SerialNumber { get; }
    }
}

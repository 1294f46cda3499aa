// Stands in for Plugin.NFC.CrossNFC (package Plugin.NFC): IsSupported and Current, as the app
// reads them.
namespace Plugin.NFC
{
    public static class CrossNFC
    {
        static INFC current;

        public static bool IsSupported => true;

        public static INFC Current => current ?? (current = new NFCImplementation());
    }
}

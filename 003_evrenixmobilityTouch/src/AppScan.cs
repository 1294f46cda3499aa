using evrenix.mobility.Touch.ViewForms;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// What the quick article entry and the price catalogue pages share through the application:
    /// the last scanned code and NFC tag, the page and search view model in use.
    /// </summary>
    public partial class App
    {
        public static string NewScannedCode { get; set; }

        public static ZenriVanNfc NewNfcScannedCode { get; set; }

        public static ZenriVanNfc NewScannedLocSchematic { get; set; }

        public static SearchData NewSearchData { get; set; }

        public static PassageArticlesView ActiveThreadSafePage { get; set; }

        public static SearchRoomArticlesViewModel ActiveSearchPage { get; set; }

        /// <summary>
        /// The module whose parameters the quick entry reads; its type stands nowhere in the tree.
        /// </summary>
        public static dynamic ModuleEnCours { get; set; }
    }
}

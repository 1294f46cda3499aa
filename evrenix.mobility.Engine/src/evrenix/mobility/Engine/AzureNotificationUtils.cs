using System.Text.RegularExpressions;

namespace evrenix.mobility.Engine
{
    /// <summary>
    /// Utilitaire pour les notifications Azure
    /// </summary>
    public static class AzureNotificationUtils
    {
        /// <summary>
        /// Expression régulière pour les caractères non autorisés dans les tags
        /// </summary>
        private const string TAG_UNALLOWED_CHAR_REGEXP = "[^A-Za-z0-9_@#.:\\-]";
        /// <summary>
        /// Tags longer than this are cut to this many characters, after the disallowed characters
        /// are removed.
        /// </summary>
        private const int TAG_MAX_LENGTH = 120;

        /// <summary>
        /// Transformer un texte en tag valide pour notification Azure
        /// </summary>
        /// <param name="str">texte à transformer</param>
        /// <returns>tag valide pour Azure</returns>
        public static string TransformTextToValidTag(string str)
        {
            // Characters are stripped, not replaced, so "a b/c" becomes "abc"; null input throws,
            // and input with no allowed character gives an empty tag.
            string tag = Regex.Replace(str, TAG_UNALLOWED_CHAR_REGEXP, string.Empty);
            if (tag.Length > TAG_MAX_LENGTH)
                tag = tag.Substring(0, TAG_MAX_LENGTH);
            return tag;
        }
    }
}

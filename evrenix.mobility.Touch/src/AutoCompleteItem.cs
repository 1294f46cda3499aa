/*
 * Holds a value string and a text string for one autocomplete entry.
 */
namespace evrenix.mobility.Touch
{
    public class AutoCompleteItem
    {
        public string value { get; set; }
        public string text { get; set; }
    }
}

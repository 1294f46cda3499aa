/*
 * List item that adds a date text to ModelItem.
 */
using core;

namespace evrenix.mobility.Touch
{
    public class SaveStateModel : ModelItem
    {
        public string Date { get; set; }

    }
}

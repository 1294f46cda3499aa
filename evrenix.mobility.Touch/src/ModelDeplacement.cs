/*
 * Model item linking a source reparable item and a destination reparable item, each with a title
 * and id, plus an icon for the destination. It also holds a client parc label and icon, and all
 * the strings start empty.
 */
using core;

namespace evrenix.mobility.Touch
{
    public class ModelDeplacement : ModelItem
    {
        public ModelItem ReparableItem { get; set; }
        public string ReparableTitle { get; set; } = string.Empty;
        public string ReparableId { get; set; } = string.Empty;

        public ModelItem DestinationReparableItem { get; set; }
        public string DestinationReparableTitle { get; set; } = string.Empty;
        public string DestinationReparableId { get; set; } = string.Empty;
        public string DestinationReparableIcone { get; set; } = string.Empty;

        public string ParcClientReparableLibelle { get; set; } = string.Empty;
        public string ParcClientReparableIcone { get; set; } = string.Empty;
    }
}

using core;

namespace evrenix.mobility.Touch.Models
{
    /// <summary>
    /// A supplier of the goods-receipt list: Tag holds its id (null for the "none" row of the
    /// selection mode), with its distance from the user when known.
    /// </summary>
    public class EtablissementModel : ModelItem
    {
        public object Tag { get; set; }

        public double DistanceFromUser { get; set; }

        public bool IsDistanceUnknown { get; set; }

        public bool InSelectionMode { get; set; }
    }
}

using evrenix.mobility.Touch.ViewModels.Intervention;

namespace evrenix.mobility.Touch.Models
{
    /// <summary>
    /// An intervention of a list, with the list mode that picks its template.
    /// </summary>
    public class ListInterventionModel
    {
        public ListInterventionModel(InterventionModel model, EModeListIntervention mode)
        {
            Model = model;
            Mode = mode;
        }

        public InterventionModel Model { get; }

        public EModeListIntervention Mode { get; }

        public bool IsFirstOfZoneAstreinte { get; set; }

        public bool IsLastOfZoneAstreinte { get; set; }
    }
}

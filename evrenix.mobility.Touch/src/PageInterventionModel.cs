/*
 * Adds page-level models built only from an intervention, with workflow state and previous
 * workflow state, a flag for mandatory readings, and a report type code. It also defines a flat
 * contact record whose text fields start as empty strings.
 */
using dao;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace evrenix.mobility.Touch
{
    public class PageInterventionModel : InterventionModel, IPageModel
    {
        public bool RelevesObligatoire { get; set; }

        /// <summary>
        /// StringEnumConverter writes and reads the workflow states by enum name in JSON rather
        /// than by number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EWorkFlowInterventionState WorkflowState { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public EWorkFlowInterventionState WorkflowBackState { get; set; }

        public PageInterventionModel(Intervention itv)
            : base(itv)
        {
        }
    }

    public class InterventionRapportsRelevesModel : PageInterventionModel
    {
        /// <summary>
        /// type de rapport
        /// </summary>
        public string CodeTypeRapport { get; set; }

        public InterventionRapportsRelevesModel(Intervention itv)
            : base(itv)
        {
        }
    }

    public class UsagerModel : core.ModelItem
    {
        /// <summary>
        /// Every contact field starts as "" rather than null, so an unfilled field still serialises
        /// and binds as an empty string.
        /// </summary>
        public string Role { get; set; } = "";

        public string Fonction { get; set; } = "";

        public string NomComplet { get; set; } = "";

        public string Title { get; set; } = "";

        public string ContactBureau { get; set; } = "";

        public string ContactPersonnel { get; set; } = "";

        public string ContactDomicile { get; set; } = "";

        public string Contact { get; set; } = "";
    }
}

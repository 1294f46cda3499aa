/*
 * Wraps a RapportReleve report as a ModelItem for display and editing. Its string and bool
 * properties delegate to the wrapped report and return empty or false when no report is wrapped.
 * Their setters write straight to the report, so they need one. The constructor fills Title, Tag
 * and SortKey from the report and starts an empty TypesRapport list. Releves, CompteRenduHTML and
 * DateRapport are plain values set by callers.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using dao;
using core;
using service;

namespace evrenix.mobility.Touch
{	
	public class RapportReleveModel : ModelItem
	{
        public List<CodeLibelle> TypesRapport { get; private set; }

        /// <summary>
        /// Excluded from JSON, unlike the other delegating properties, so the type object itself is
        /// not serialized.
        /// </summary>
        [JsonIgnore]
        public CodeLibelle TypeRapportReleve { get => RapportReleve != null ? RapportReleve.TypeRapportReleve : null; set => RapportReleve.TypeRapportReleve = value; }
        public string Commentaire { get => RapportReleve != null ? RapportReleve.Commentaire : "";  set => RapportReleve.Commentaire = value; }
        public string ComplementAdresse { get => RapportReleve != null ? RapportReleve.ComplementAdresse : "";  set => RapportReleve.ComplementAdresse = value; }
        public string NomSignataire { get => RapportReleve != null ? RapportReleve.NomSignataire : "";  set => RapportReleve.NomSignataire = value; }
        public string PrenomSignataire { get => RapportReleve != null ? RapportReleve.PrenomSignataire : "";  set => RapportReleve.PrenomSignataire = value; }
        public bool Signe { get => RapportReleve != null ? RapportReleve.Signe : false; set => RapportReleve.Signe = value; }

        [JsonIgnore]
        public RapportReleve RapportReleve { get => (RapportReleve)Persistent; }

        [JsonIgnore]
        public override DomainObject Persistent { get => base.Persistent; set => base.Persistent = value; }

        [JsonIgnore]
        public Intervention Intervention { get => RapportReleve != null ? RapportReleve.Intervention : null; }

        public List<HistoriqueCompteurMesure> Releves { get; set; }
        public string CompteRenduHTML { get; set; }
        public System.DateTime DateRapport { get; set; }

        /// <summary>
        /// A null report still gives a usable object with empty defaults, but any setter then
        /// throws.
        /// </summary>
        public RapportReleveModel(RapportReleve rapport) : base(rapport)
		{
            // Created before the null check, so TypesRapport is never null, even for a null
            // report.
            TypesRapport = new List<CodeLibelle>();
            if (rapport != null)
            {
                Title = rapport.NomComplet;
                Tag = rapport.GetUniqueId();
                SortKey = rapport.GetUniqueId();
            }
        }
    }
}

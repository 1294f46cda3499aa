/*
 * Describes one intervention record as a data contract over ModelBase. Most members are DataMember
 * properties that travel as they are, with links kept as id strings tagged by ModelDesc with a
 * shape type. DateIntervention is the only computed member: it lacks DataMember, so
 * DataContractSerializer skips it, and its getter returns the first set date among DebutPrevu,
 * DateOuverture and ITVAFAIRE_Quand. Several links share one shape type, so the property name, not
 * the tag, tells which role an id plays.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelIntervention : ModelBase
    {
        [DataMember]
        public int Numero { get; set; }

        [DataMember]
        public int NumeroOrdre { get; set; }

        [DataMember]
        public string DescriptifDemande { get; set; }

        [DataMember]
        public bool ALire { get; set; }

        [DataMember]
        public bool Reserve { get; set; }

        [DataMember]
        public bool LeveeDeReserve { get; set; }

        [DataMember]
        public bool AlerteArret { get; set; }

        [DataMember]
        public string DescriptifCompteRendu { get; set; }

        [DataMember]
        public bool QrCodeObligatoire { get; set; }

        [DataMember]
        public bool ScanneEffectue { get; set; }

        [DataMember]
        public string CodeParc { get; set; }

        [DataMember]
        public string IdVente { get; set; }

        [DataMember]
        public string ShapetypeVente { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "OperationMaintenance")]
        public string OperationMaintenanceId { get; set; }

        /// <summary>
        /// ChargePrevu, ChargeReel and ChargeAPlanifier are stored independently. Nothing in this
        /// class derives one from the others, so any relation between them is up to the code that
        /// fills them.
        /// </summary>
        [DataMember]
        public decimal ChargePrevu { get; set; }

        [DataMember]
        public decimal ChargeReel { get; set; }

        [DataMember]
        public decimal ChargeAPlanifier { get; set; }

        [DataMember]
        public decimal DureeArret { get; set; }

        [DataMember]
        public decimal DureeReparation { get; set; }

        /// <summary>
        /// These dates are non-nullable, so an unset one holds DateTime.MinValue. DateIntervention
        /// treats that value as absent when it reads DebutPrevu and DateOuverture.
        /// </summary>
        [DataMember]
        public DateTime DebutReel { get; set; }

        [DataMember]
        public DateTime FinReel { get; set; }

        [DataMember]
        public DateTime DebutPrevu { get; set; }

        [DataMember]
        public DateTime FinPrevu { get; set; }

        [DataMember]
        public DateTime DateButee { get; set; }

        [DataMember]
        public DateTime DateOuverture { get; set; }

        [DataMember]
        public DateTime DateHeureAppel { get; set; }

        [DataMember]
        public string Origine { get; set; }

        [DataMember]
        public DateTime DateRemiseEnService { get; set; }

        /// <summary>
        /// Seven consecutive links carry the same CodeLibelle tag, as does AxeAnalytiqueId further
        /// down. The tag alone cannot tell them apart, so an id placed in the wrong one of these
        /// properties still matches its shape type.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string TypeMaintenanceId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string SousTypeMaintenanceId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string NiveauMaintenanceId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string TypeInterventionId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string NatureTechniqueId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string SpecialiteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string PrioriteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public string StatutId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "SousStatut")]
        public string SousStatutId { get; set; }

        /// <summary>
        /// AdresseId is tagged Etablissement, the same shape type as EtapeApresId further down.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string AdresseId { get; set; }

        /// <summary>
        /// Three links share the ElementParc tag: ParcId and two others. Each is set on its own,
        /// and any of them may be null.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public string ParcId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public string ParcTechPreferentielId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public string ParcSurTechPreferentielId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "DemandeIntervention")]
        public string DIId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string DemandeurId { get; set; }

        [DataMember]
        public string Interlocuteur { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string ResponsableId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "SectionBudgetaire")]
        public string SectionBudgetaireId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string AxeAnalytiqueId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Contrat")]
        public string ContratMaintenanceId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ZoneAstreinte")]
        public string ZoneAstreinteId { get; set; }

        /// <summary>
        /// Raw bytes, which DataContractSerializer writes as base64 text. The SignatureClient and
        /// SignatureIntervenant booleans further down are separate members and are not derived from
        /// this array.
        /// </summary>
        [DataMember]
        public byte[] Signature { get; set; }

        /// <summary>
        /// MereId and InterventionPrecedenteId point to other Intervention records by id only.
        /// Records can be chained this way, but the linked records are neither loaded nor checked
        /// here.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Intervention")]
        public string MereId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Intervention")]
        public string InterventionPrecedenteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ElementPerspective")]
        public string PerspectiveLocalisationId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CouleurPlanning")]
        public string CouleurId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string EtapeApresId { get; set; }

        [DataMember]
        public string CommentaireInterne { get; set; }

        /// <summary>
        /// Nullable timestamps, one per ITV-prefixed name, where null means unset. Unlike the
        /// non-nullable dates above, an unset value here is not confused with DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? ITVAFAIRE_Quand { get; set; }

        [DataMember]
        public DateTime? ITVHISTO_Quand { get; set; }

        [DataMember]
        public DateTime? ITVTERMIN_Quand { get; set; }

        [DataMember]
        public DateTime? ITVPREPA_Quand { get; set; }

        [DataMember]
        public DateTime? ITVABANDON_Quand { get; set; }

        [DataMember]
        public DateTime? ITVENCOURS_Quand { get; set; }

        public DateTime DateIntervention
        {
            get
            {
                // Example: with DebutPrevu left at MinValue and DateOuverture set, the getter
                // returns DateOuverture. With both at MinValue and ITVAFAIRE_Quand holding a
                // value, it returns that value. A set DebutPrevu wins even when DateOuverture is
                // also set.
                if (DebutPrevu != DateTime.MinValue)
                {
                    return DebutPrevu;
                }
                if (DateOuverture != DateTime.MinValue)
                {
                    return DateOuverture;
                }
                // When all three sources are unset, the result is DateTime.MinValue. That is the
                // same value an unset DateTime member holds, so a caller cannot tell "no date"
                // apart from a stored MinValue.
                if (!this.ITVAFAIRE_Quand.HasValue)
                {
                    return System.DateTime.MinValue;
                }
                return this.ITVAFAIRE_Quand.Value;
            }
            // Assigned values are accepted and discarded, so the property always reflects its
            // three source members. To move it, set DebutPrevu, DateOuverture or ITVAFAIRE_Quand
            // instead.
            set
            {
            }
        }

        [DataMember]
        public bool NePasOptimiser { get; set; }

        [DataMember]
        public bool VersCalendrierExterne { get; set; }

        [DataMember]
        public bool Administrative { get; set; }

        [DataMember]
        public string RefExterne { get; set; }

        /// <summary>
        /// RefExterne and DateTransfert also appear under the same names in the line and header
        /// types that follow. Here DateTransfert is non-nullable, so an unset value is MinValue.
        /// </summary>
        [DataMember]
        public DateTime DateTransfert { get; set; }

        [DataMember]
        public bool SignatureClient { get; set; }

        [DataMember]
        public bool SignatureIntervenant { get; set; }


    }
}

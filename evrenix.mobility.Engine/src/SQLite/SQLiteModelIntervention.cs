using System;
using System.Linq;

namespace SQLite
{
    /// <summary>
    /// Local SQLite row for an intervention. Each persisted field is copied in both directions by
    /// the two converters, so a property added here must also be added to both methods, or it will
    /// be lost on one leg of the synchronisation.
    /// </summary>
    public class SQLiteModelIntervention : SQLiteModelBase
    {
        /// <summary>
        /// Intervention number
        /// </summary>
        public int Numero { get; set; }
        /// <summary>
        /// Order number in the calendar
        /// </summary>
        public int NumeroOrdre { get; set; }
        /// <summary>
        /// Description of the request
        /// </summary>
        public string DescriptifDemande { get; set; }
        /// <summary>
        /// Read the request
        /// </summary>
        public bool ALire { get; set; }
        /// <summary>
        /// Intervention in reserve
        /// </summary>
        public bool Reserve { get; set; }
        /// <summary>
        /// Lifting of reserve
        /// </summary>
        public bool LeveeDeReserve { get; set; }
        /// <summary>
        /// Stop machine alert
        /// </summary>
        public bool AlerteArret { get; set; }
        /// <summary>
        /// Description of the report
        /// </summary>
        public string DescriptifCompteRendu { get; set; }
        /// <summary>
        /// Forcing QRCode
        /// </summary>
        public bool QrCodeObligatoire { get; set; }
        /// <summary>
        /// Scanning of the machine's QRCode carried out
        /// </summary>
        public bool ScanneEffectue { get; set; }
        /// <summary>
        /// Double parc code to search for quickly parc
        /// </summary>
        [SQLite.IndexedAttribute]
        public string CodeParc { get; set; }
        /// <summary>
        /// To retrieve Parc value for a PRE
        /// </summary>
        public string IdVente { get; set; }
        /// <summary>
        /// Shape of thw IdVente (get it from BASECAIDEF)
        /// </summary>
        public string ShapetypeVente { get; set; }
        /// <summary>
        /// Operation Id for measurements
        /// </summary>
        public string OperationMaintenanceId { get; set; }
        /// <summary>
        /// Forecast workload
        /// </summary>
        public decimal ChargePrevu { get; set; }
        /// <summary>
        /// Actual workload
        /// </summary>
        public decimal ChargeReel { get; set; }
        /// <summary>
        /// Cumulative charges to be planned
        /// </summary>
        public decimal ChargeAPlanifier { get; set; }
        /// <summary>
        /// Stop duration
        /// </summary>
        public decimal DureeArret { get; set; }
        /// <summary>
        /// Repair duration
        /// </summary>
        public decimal DureeReparation { get; set; }
        /// <summary>
        /// Actual start
        /// </summary>
        public DateTime DebutReel { get; set; }
        /// <summary>
        /// Actual end
        /// </summary>
        public DateTime FinReel { get; set; }
        /// <summary>
        /// Forecast start
        /// </summary>
        public DateTime DebutPrevu { get; set; }
        /// <summary>
        /// Forecast end
        /// </summary>
        public DateTime FinPrevu { get; set; }
        /// <summary>
        /// Release date
        /// </summary>
        public DateTime DateButee { get; set; }
        /// <summary>
        /// Date of opening
        /// </summary>
        public DateTime DateOuverture { get; set; }
        /// <summary>
        /// Date and time of the call
        /// </summary>
        public DateTime DateHeureAppel { get; set; }
        /// <summary>
        /// Origin of the intervention
        /// </summary>
        public string Origine { get; set; }
        /// <summary>
        /// Actual return date
        /// </summary>
        public DateTime DateRemiseEnService { get; set; }
        /// <summary>
        /// Key to the type of maintenance
        /// </summary>
        public string TypeMaintenanceId { get; set; }
        /// <summary>
        /// Key to the subtype of maintenance
        /// </summary>
        public string SousTypeMaintenanceId { get; set; }
        /// <summary>
        /// Key to the maintenance level
        /// </summary>
        public string NiveauMaintenanceId { get; set; }
        /// <summary>
        /// Key to the type of intervention
        /// </summary>
        public string TypeInterventionId { get; set; }
        /// <summary>
        /// Key to the technical nature
        /// </summary>
        public string NatureTechniqueId { get; set; }
        /// <summary>
        /// Key of the specialty
        /// </summary>
        public string SpecialiteId { get; set; }
        /// <summary>
        /// Key priority
        /// </summary>
        public string PrioriteId { get; set; }
        /// <summary>
        /// ID status
        /// </summary>
        public string StatutId { get; set; }
        /// <summary>
        /// ID of sub-status
        /// </summary>
        public string SousStatutId { get; set; }
        /// <summary>
        /// ID address
        /// </summary>
        public string AdresseId { get; set; }
        /// <summary>
        /// ID of the parc pointed to by the DI
        /// </summary>
        public string ParcId { get; set; }
        /// <summary>
        /// ID of the preferred technical parc pointed to by the DI
        /// </summary>
        public string ParcTechPreferentielId { get; set; }
        /// <summary>
        /// Parent class ID (component/object)
        /// </summary>
        public string ParcSurTechPreferentielId { get; set; }
        /// <summary>
        /// ID of the DI of origin of the intervention
        /// </summary>
        public string DIId { get; set; }
        /// <summary>
        /// ID of the person who made the request
        /// </summary>
        public string DemandeurId { get; set; }
        /// <summary>
        /// Customer contact person
        /// </summary>
        public string Interlocuteur { get; set; }
        /// <summary>
        /// ID of person responsible for the intervention
        /// </summary>
        public string ResponsableId { get; set; }
        /// <summary>
        /// Imputation section
        /// </summary>
        public string SectionBudgetaireId { get; set; }
        /// <summary>
        /// Axis
        /// </summary>
        public string AxeAnalytiqueId { get; set; }
        /// <summary>
        /// ID of the contract from which the intervention depends
        /// </summary>
        public string ContratMaintenanceId { get; set; }
        /// <summary>
        /// ID of the intervention's zone
        /// </summary>
        public string ZoneAstreinteId { get; set; }
        /// <summary>
        /// Customer signature
        /// </summary>
        public byte[] Signature { get; set; }
        /// <summary>
        /// Parent intervention ID (grouping interventions)
        /// </summary>
        public string MereId { get; set; }
        /// <summary>
        /// ID of previous intervention
        /// </summary>
        public string InterventionPrecedenteId { get; set; }
        /// <summary>
        /// Id of Location perspective
        /// </summary>
        public string PerspectiveLocalisationId { get; set; }
        /// <summary>
        /// ID of the color allocated to the intervention
        /// </summary>
        public string CouleurId { get; set; }
        /// <summary>
        /// Next status
        /// </summary>
        public string EtapeApresId { get; set; }
        /// <summary>
        /// Internal comment
        /// </summary>
        public string CommentaireInterne { get; set; }
        /// <summary>
        /// Status entry date to be done
        /// </summary>
        public DateTime? ITVAFAIRE_Quand { get; set; }
        /// <summary>
        /// Entry date for history status
        /// </summary>
        public DateTime? ITVHISTO_Quand { get; set; }
        /// <summary>
        /// Completion date status entry date
        /// </summary>
        public DateTime? ITVTERMIN_Quand { get; set; }
        /// <summary>
        /// Entry date for preparation status
        /// </summary>
        public DateTime? ITVPREPA_Quand { get; set; }
        /// <summary>
        /// Abandonment date status entry date
        /// </summary>
        public DateTime? ITVABANDON_Quand { get; set; }
        /// <summary>
        /// Status entry date in progress
        /// </summary>
        public DateTime? ITVENCOURS_Quand { get; set; }
        /// <summary>
        /// Intervention date
        /// </summary>
        public DateTime DateIntervention { get; set; }
        /// <summary>
        /// Do not optimise
        /// </summary>
        public bool NePasOptimiser { get; set; }
        /// <summary>
        /// Put in the external calendar
        /// </summary>
        public bool VersCalendrierExterne { get; set; }
        /// <summary>
        /// Administrative intervention
        /// </summary>
        public bool Administrative { get; set; }
        /// <summary>
        /// External Ref
        /// </summary>
        public string RefExterne { get; set; }
        /// <summary>
        /// Telemaintenance transfer date
        /// </summary>
        public DateTime DateTransfert { get; set; }
        /// <summary>
        /// IsSignatureClient
        /// </summary>
        public bool SignatureClient { get; set; }
        /// <summary>
        /// IsSignatureIntervenant
        /// </summary>
        public bool SignatureIntervenant { get; set; }
        /// <summary>
        /// Fills this row from a server intervention object. The cast throws InvalidCastException
        /// when the argument is any other ModelBase type, and a null argument passes the cast and
        /// fails at the base call or at the first field read.
        /// </summary>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelIntervention intervention = (data.ModelIntervention)sqlServerChildObject;

            // The base copy runs before the fields below, so the shared ModelBase data is set
            // first and nothing here overwrites it.
            base.SQLiteConverter(sqlServerChildObject);

            this.Numero = intervention.Numero;
            this.NumeroOrdre = intervention.NumeroOrdre;
            this.DescriptifDemande = intervention.DescriptifDemande;
            this.ALire = intervention.ALire;
            this.Reserve = intervention.Reserve;
            this.LeveeDeReserve = intervention.LeveeDeReserve;
            this.AlerteArret = intervention.AlerteArret;
            this.DescriptifCompteRendu = intervention.DescriptifCompteRendu;
            this.QrCodeObligatoire = intervention.QrCodeObligatoire;
            this.ScanneEffectue = intervention.ScanneEffectue;
            // CodeParc is copied as well as ParcId because it carries the SQLite index, so a parc
            // can be looked up by code without a join. The two must stay in step on every copy.
            this.CodeParc = intervention.CodeParc;
            this.IdVente = intervention.IdVente;
            this.ShapetypeVente = intervention.ShapetypeVente;
            this.OperationMaintenanceId = intervention.OperationMaintenanceId;
            this.ChargePrevu = intervention.ChargePrevu;
            this.ChargeReel = intervention.ChargeReel;
            this.ChargeAPlanifier = intervention.ChargeAPlanifier;
            this.DureeArret = intervention.DureeArret;
            this.DureeReparation = intervention.DureeReparation;
            // DateTime fields are plain values here, so a server value that was never set arrives
            // as DateTime.MinValue rather than null. Only the ITV..._Quand dates below can hold
            // null.
            this.DebutReel = intervention.DebutReel;
            this.FinReel = intervention.FinReel;
            this.DebutPrevu = intervention.DebutPrevu;
            this.FinPrevu = intervention.FinPrevu;
            this.DateButee = intervention.DateButee;
            this.DateOuverture = intervention.DateOuverture;
            this.DateHeureAppel = intervention.DateHeureAppel;
            this.Origine = intervention.Origine;
            this.DateRemiseEnService = intervention.DateRemiseEnService;
            this.TypeMaintenanceId = intervention.TypeMaintenanceId;
            this.SousTypeMaintenanceId = intervention.SousTypeMaintenanceId;
            this.NiveauMaintenanceId = intervention.NiveauMaintenanceId;
            this.TypeInterventionId = intervention.TypeInterventionId;
            this.NatureTechniqueId = intervention.NatureTechniqueId;
            this.SpecialiteId = intervention.SpecialiteId;
            this.PrioriteId = intervention.PrioriteId;
            this.StatutId = intervention.StatutId;
            this.SousStatutId = intervention.SousStatutId;
            this.AdresseId = intervention.AdresseId;
            this.ParcId = intervention.ParcId;
            this.ParcTechPreferentielId = intervention.ParcTechPreferentielId;
            this.ParcSurTechPreferentielId = intervention.ParcSurTechPreferentielId;
            this.DIId = intervention.DIId;
            this.DemandeurId = intervention.DemandeurId;
            this.Interlocuteur = intervention.Interlocuteur;
            this.ResponsableId = intervention.ResponsableId;
            this.SectionBudgetaireId = intervention.SectionBudgetaireId;
            this.AxeAnalytiqueId = intervention.AxeAnalytiqueId;
            this.ContratMaintenanceId = intervention.ContratMaintenanceId;
            this.ZoneAstreinteId = intervention.ZoneAstreinteId;
            // The signature array is assigned, not cloned, so after this line both objects refer
            // to the same byte array until one of them is reassigned.
            this.Signature = intervention.Signature;
            this.MereId = intervention.MereId;
            this.InterventionPrecedenteId = intervention.InterventionPrecedenteId;
            this.PerspectiveLocalisationId = intervention.PerspectiveLocalisationId;
            this.CouleurId = intervention.CouleurId;
            this.EtapeApresId = intervention.EtapeApresId;
            this.CommentaireInterne = intervention.CommentaireInterne;
            // The nullable status dates record when each status was entered. Null means that
            // status has not been reached, and it is kept as null in both directions.
            this.ITVAFAIRE_Quand = intervention.ITVAFAIRE_Quand;
            this.ITVHISTO_Quand = intervention.ITVHISTO_Quand;
            this.ITVTERMIN_Quand = intervention.ITVTERMIN_Quand;
            this.ITVPREPA_Quand = intervention.ITVPREPA_Quand;
            this.ITVABANDON_Quand = intervention.ITVABANDON_Quand;
            this.ITVENCOURS_Quand = intervention.ITVENCOURS_Quand;
            this.DateIntervention = intervention.DateIntervention;
            this.NePasOptimiser = intervention.NePasOptimiser;
            this.VersCalendrierExterne = intervention.VersCalendrierExterne;
            this.Administrative = intervention.Administrative;
            this.RefExterne = intervention.RefExterne;
            this.DateTransfert = intervention.DateTransfert;
            this.SignatureClient = intervention.SignatureClient;
            this.SignatureIntervenant = intervention.SignatureIntervenant;
        }

        /// <summary>
        /// Writes this row back into an existing server intervention object passed in by the
        /// caller. No new object is created, and each field listed below is overwritten, including
        /// with null or default values.
        /// </summary>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelIntervention intervention = (data.ModelIntervention)sqlServerChildObject;

            // Base fields are written first, so the same ordering holds in both directions.
            base.SQLServerConverter(sqlServerChildObject);

            intervention.Numero = this.Numero;
            intervention.NumeroOrdre = this.NumeroOrdre;
            intervention.DescriptifDemande = this.DescriptifDemande;
            intervention.ALire = this.ALire;
            intervention.Reserve = this.Reserve;
            intervention.LeveeDeReserve = this.LeveeDeReserve;
            intervention.AlerteArret = this.AlerteArret;
            intervention.DescriptifCompteRendu = this.DescriptifCompteRendu;
            intervention.QrCodeObligatoire = this.QrCodeObligatoire;
            intervention.ScanneEffectue = this.ScanneEffectue;
            intervention.CodeParc = this.CodeParc;
            intervention.IdVente = this.IdVente;
            intervention.ShapetypeVente = this.ShapetypeVente;
            intervention.OperationMaintenanceId = this.OperationMaintenanceId;
            intervention.ChargePrevu = this.ChargePrevu;
            intervention.ChargeReel = this.ChargeReel;
            intervention.ChargeAPlanifier = this.ChargeAPlanifier;
            intervention.DureeArret = this.DureeArret;
            intervention.DureeReparation = this.DureeReparation;
            intervention.DebutReel = this.DebutReel;
            intervention.FinReel = this.FinReel;
            intervention.DebutPrevu = this.DebutPrevu;
            intervention.FinPrevu = this.FinPrevu;
            intervention.DateButee = this.DateButee;
            intervention.DateOuverture = this.DateOuverture;
            intervention.DateHeureAppel = this.DateHeureAppel;
            intervention.Origine = this.Origine;
            intervention.DateRemiseEnService = this.DateRemiseEnService;
            intervention.TypeMaintenanceId = this.TypeMaintenanceId;
            intervention.SousTypeMaintenanceId = this.SousTypeMaintenanceId;
            intervention.NiveauMaintenanceId = this.NiveauMaintenanceId;
            intervention.TypeInterventionId = this.TypeInterventionId;
            intervention.NatureTechniqueId = this.NatureTechniqueId;
            intervention.SpecialiteId = this.SpecialiteId;
            intervention.PrioriteId = this.PrioriteId;
            intervention.StatutId = this.StatutId;
            intervention.SousStatutId = this.SousStatutId;
            intervention.AdresseId = this.AdresseId;
            intervention.ParcId = this.ParcId;
            intervention.ParcTechPreferentielId = this.ParcTechPreferentielId;
            intervention.ParcSurTechPreferentielId = this.ParcSurTechPreferentielId;
            intervention.DIId = this.DIId;
            intervention.DemandeurId = this.DemandeurId;
            intervention.Interlocuteur = this.Interlocuteur;
            intervention.ResponsableId = this.ResponsableId;
            intervention.SectionBudgetaireId = this.SectionBudgetaireId;
            intervention.AxeAnalytiqueId = this.AxeAnalytiqueId;
            intervention.ContratMaintenanceId = this.ContratMaintenanceId;
            intervention.ZoneAstreinteId = this.ZoneAstreinteId;
            // The same byte array is shared with the server object here too, so a later change to
            // the array's contents shows on both sides.
            intervention.Signature = this.Signature;
            intervention.MereId = this.MereId;
            intervention.InterventionPrecedenteId = this.InterventionPrecedenteId;
            intervention.PerspectiveLocalisationId = this.PerspectiveLocalisationId;
            intervention.CouleurId = this.CouleurId;
            intervention.EtapeApresId = this.EtapeApresId;
            intervention.CommentaireInterne = this.CommentaireInterne;
            intervention.ITVAFAIRE_Quand = this.ITVAFAIRE_Quand;
            intervention.ITVHISTO_Quand = this.ITVHISTO_Quand;
            intervention.ITVTERMIN_Quand = this.ITVTERMIN_Quand;
            intervention.ITVPREPA_Quand = this.ITVPREPA_Quand;
            intervention.ITVABANDON_Quand = this.ITVABANDON_Quand;
            intervention.ITVENCOURS_Quand = this.ITVENCOURS_Quand;
            intervention.DateIntervention = this.DateIntervention;
            intervention.NePasOptimiser = this.NePasOptimiser;
            intervention.VersCalendrierExterne = this.VersCalendrierExterne;
            intervention.Administrative = this.Administrative;
            intervention.RefExterne = this.RefExterne;
            intervention.DateTransfert = this.DateTransfert;
            intervention.SignatureClient = this.SignatureClient;
            intervention.SignatureIntervenant = this.SignatureIntervenant;
        }
    }
}

/*
 * Mirrors one ElementParc record as a SQLite table row and moves its values between this row
 * object and a ModelElementParc. SQLiteConverter casts the argument, lets the base converter run,
 * then copies every property into this object. SQLServerConverter does the reverse into the given
 * model. Two columns carry index attributes for faster lookups, and one property is kept out of
 * the table. Values pass through as they are, with no conversion, validation or computed field in
 * either direction.
 */
using System;
using data;

namespace SQLite
{
    /// <summary>
    /// Any property added here needs a line in both converters below, or it is silently left
    /// untouched in the direction that lacks it.
    /// </summary>
    public class SQLiteModelElementParc : SQLiteModelBase
    {
        #region propriétés du model miroir

        public string Appellation { get; set; }
        public string Note { get; set; }
        public string NoteModele { get; set; }
        /// <summary>
        /// The Id-suffixed strings hold keys of other records; nothing in this class checks that
        /// they exist or are non-null.
        /// </summary>
        public string TypeElementParcId { get; set; }
        public bool TechPreferentiel { get; set; }
        public string ArticleId { get; set; }
        public string ElementParcModeleId { get; set; }
        public bool SurTechPreferentiel { get; set; }
        /// <summary>
        /// Indexed asks the SQLite mapping to create an index on this column, so queries filtering
        /// on CodeParc avoid a full table scan; it does not make the value unique.
        /// </summary>
        [Indexed]
        public string CodeParc { get; set; }
        public string AdresseId { get; set; }
        public string MagasinId { get; set; }
        /// <summary>
        /// Niveau is copied as given and is not computed here from any other field.
        /// </summary>
        public int Niveau { get; set; }
        public string OrdonnancementFilsId { get; set; }
        public string CriticiteId { get; set; }
        public string EtatInventaireId { get; set; }
        public string CentreProfitId { get; set; }
        public string ContratMaintenanceId { get; set; }
        public string PersonneResponsableId { get; set; }
        public string SectionBudgetaireProposeeId { get; set; }
        public decimal TauxMarche { get; set; }
        public DateTime DateTauxMarche { get; set; }
        /// <summary>
        /// Indexed like CodeParc, so queries that filter rows by PereId can use an index.
        /// </summary>
        [Indexed]
        public string PereId { get; set; }
        public decimal QuantiteInstallee { get; set; }
        /// <summary>
        /// FilsCount is copied as a stored number; the converters do not count any rows to produce
        /// it.
        /// </summary>
        public int FilsCount { get; set; }
        /// <summary>
        /// AvecImage, Image and ImagePath are copied separately, so nothing here keeps the flag
        /// consistent with whether Image holds bytes.
        /// </summary>
        public bool AvecImage { get; set; }
        /// <summary>
        /// DateTime is a value type: an unset date on this object holds DateTime.MinValue, and that
        /// value is copied like any other.
        /// </summary>
        public DateTime DateFinContrat { get; set; }
        public DateTime DateFinGarantie { get; set; }
        public DateTime DateMiseEnService { get; set; }
        public DateTime DateFinDeService { get; set; }
        public int NumeroOrdre { get; set; }
        public string NumeroSerie { get; set; }
        public string NumeroImmo { get; set; }
        public string RefExterne { get; set; }
        public string ReferenceFabricant { get; set; }
        public string FabricantId { get; set; }
        public string FournisseurId { get; set; }
        public byte[] Image { get; set; }
        public string ImagePath { get; set; }
        public string PerspectiveLocalisationId { get; set; }
        public string PerspectiveFamilleId { get; set; }
        public bool InterdireSaisieDI { get; set; }
        public bool InterdireSaisieITV { get; set; }
        public bool SoumisAReglementation { get; set; }
        /// <summary>
        /// Held as an int rather than a bool, so any integer value passes through both converters
        /// unchanged.
        /// </summary>
        public int ImputationDirecteAutorisee { get; set; }
        /// <summary>
        /// Ignore keeps this property out of the SQLite table, so its value exists only in memory
        /// and is gone once the row is read back from the database.
        /// </summary>
        [Ignore]
        public string ToutesZones { get; set; }
        #endregion

        #region convertisseurs


        /// <summary>
        /// Fills this row from a ModelElementParc; any other ModelBase subtype makes the cast throw
        /// InvalidCastException before anything is copied.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelElementParc cObject = (ModelElementParc)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Appellation = cObject.Appellation;
            Note = cObject.Note;
            NoteModele = cObject.NoteModele;
            TypeElementParcId = cObject.TypeElementParcId;
            TechPreferentiel = cObject.TechPreferentiel;
            ArticleId = cObject.ArticleId;
            ElementParcModeleId = cObject.ElementParcModeleId;
            SurTechPreferentiel = cObject.SurTechPreferentiel;
            CodeParc = cObject.CodeParc;
            AdresseId = cObject.AdresseId;
            MagasinId = cObject.MagasinId;
            Niveau = cObject.Niveau;
            OrdonnancementFilsId = cObject.OrdonnancementFilsId;
            CriticiteId = cObject.CriticiteId;
            EtatInventaireId = cObject.EtatInventaireId;
            CentreProfitId = cObject.CentreProfitId;
            ContratMaintenanceId = cObject.ContratMaintenanceId;
            PersonneResponsableId = cObject.PersonneResponsableId;
            SectionBudgetaireProposeeId = cObject.SectionBudgetaireProposeeId;
            TauxMarche = cObject.TauxMarche;
            DateTauxMarche = cObject.DateTauxMarche;
            PereId = cObject.PereId;
            QuantiteInstallee = cObject.QuantiteInstallee;
            FilsCount = cObject.FilsCount;
            AvecImage = cObject.AvecImage;
            DateFinContrat = cObject.DateFinContrat;
            DateFinGarantie = cObject.DateFinGarantie;
            DateMiseEnService = cObject.DateMiseEnService;
            DateFinDeService = cObject.DateFinDeService;
            NumeroOrdre = cObject.NumeroOrdre;
            NumeroSerie = cObject.NumeroSerie;
            NumeroImmo = cObject.NumeroImmo;
            RefExterne = cObject.RefExterne;
            ReferenceFabricant = cObject.ReferenceFabricant;
            FabricantId = cObject.FabricantId;
            FournisseurId = cObject.FournisseurId;
            Image = cObject.Image;
            ImagePath = cObject.ImagePath;
            PerspectiveLocalisationId = cObject.PerspectiveLocalisationId;
            PerspectiveFamilleId = cObject.PerspectiveFamilleId;
            InterdireSaisieDI = cObject.InterdireSaisieDI;
            InterdireSaisieITV = cObject.InterdireSaisieITV;
            SoumisAReglementation = cObject.SoumisAReglementation;
            ImputationDirecteAutorisee = cObject.ImputationDirecteAutorisee;
            ToutesZones = cObject.ToutesZones;
        }

        /// <summary>
        /// Writes this row's values into the given model instance, overwriting whatever it held for
        /// these properties; the model is changed in place and nothing is returned.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelElementParc cObject = (ModelElementParc)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            cObject.Appellation = Appellation;
            cObject.Note = Note;
            cObject.NoteModele = NoteModele;
            cObject.TypeElementParcId = TypeElementParcId;
            cObject.TechPreferentiel = TechPreferentiel;
            cObject.ArticleId = ArticleId;
            cObject.ElementParcModeleId = ElementParcModeleId;
            cObject.SurTechPreferentiel = SurTechPreferentiel;
            cObject.CodeParc = CodeParc;
            cObject.AdresseId = AdresseId;
            cObject.MagasinId = MagasinId;
            cObject.Niveau = Niveau;
            cObject.OrdonnancementFilsId = OrdonnancementFilsId;
            cObject.CriticiteId = CriticiteId;
            cObject.EtatInventaireId = EtatInventaireId;
            cObject.CentreProfitId = CentreProfitId;
            cObject.ContratMaintenanceId = ContratMaintenanceId;
            cObject.PersonneResponsableId = PersonneResponsableId;
            cObject.SectionBudgetaireProposeeId = SectionBudgetaireProposeeId;
            cObject.TauxMarche = TauxMarche;
            cObject.DateTauxMarche = DateTauxMarche;
            cObject.PereId = PereId;
            cObject.QuantiteInstallee = QuantiteInstallee;
            cObject.FilsCount = FilsCount;
            cObject.AvecImage = AvecImage;
            cObject.DateFinContrat = DateFinContrat;
            cObject.DateFinGarantie = DateFinGarantie;
            cObject.DateMiseEnService = DateMiseEnService;
            cObject.DateFinDeService = DateFinDeService;
            cObject.NumeroOrdre = NumeroOrdre;
            cObject.NumeroSerie = NumeroSerie;
            cObject.NumeroImmo = NumeroImmo;
            cObject.RefExterne = RefExterne;
            cObject.ReferenceFabricant = ReferenceFabricant;
            cObject.FabricantId = FabricantId;
            cObject.FournisseurId = FournisseurId;
            cObject.Image = Image;
            cObject.ImagePath = ImagePath;
            cObject.PerspectiveLocalisationId = PerspectiveLocalisationId;
            cObject.PerspectiveFamilleId = PerspectiveFamilleId;
            cObject.InterdireSaisieDI = InterdireSaisieDI;
            cObject.InterdireSaisieITV = InterdireSaisieITV;
            cObject.SoumisAReglementation = SoumisAReglementation;
            // ToutesZones is not among the properties written back, so the model keeps its own
            // value for it, while SQLiteConverter does read it.
            cObject.ImputationDirecteAutorisee = ImputationDirecteAutorisee;
        }
        #endregion
    }
}

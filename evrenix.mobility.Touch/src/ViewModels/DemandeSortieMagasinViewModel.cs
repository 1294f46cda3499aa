/*
 * Carries one DemandeSortieMagasin between its stored record and an edit screen. BindToView fills
 * the bindable properties from Entity, and BindToEntity writes them back onto the same Entity.
 * Links such as status, imputations, article and store are shown through labels but stored back
 * only as ids, each resolved again into an object of its own type. Quantities are decimals and
 * dates are DateTime values. CheckMandatory tests the current screen values, not Entity, against
 * the Required flags of Personnalisation.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Base of the DemandeSortieMagasin screens. BindToView copies the stored record into the bindable
    /// properties, BindToEntity copies them back; a link is kept as its id with its label beside it.
    /// CheckMandatory tests the screen values against the required flags of Personnalisation.
    /// </summary>
    public class DemandeSortieMagasinViewModel : EntityViewModel<dao.DemandeSortieMagasin>
    {
        #region Attributes

        /// <summary>
        /// Created up front so CheckMandatory can read flags before any customisation is assigned.
        /// The property must not be set to null before CheckMandatory runs.
        /// </summary>
        private PersonnalisationDemandeSortieMagasin _personnalisation = new PersonnalisationDemandeSortieMagasin();
        /// <summary>
        /// Display label of the status. Like every Libelle field paired with an id, it is filled by
        /// BindToView and ignored by BindToEntity and CheckMandatory.
        /// </summary>
        private string _statutLibelle;
        /// <summary>
        /// Status id, resolved as dao.Statut on write-back.
        /// </summary>
        private string _statut;
        private string _imputationPersonneLibelle;
        private string _imputationPersonne;
        private string _imputationInterventionLibelle;
        /// <summary>
        /// Id of the intervention that is charged, resolved as dao.Intervention. The charged person
        /// and site are resolved as dao.Personne and dao.Etablissement.
        /// </summary>
        private string _imputationIntervention;
        private string _imputationEtablissementLibelle;
        private string _imputationEtablissement;
        private string _articleLibelle;
        private string _article;
        private string _magasinLibelle;
        private string _magasin;
        /// <summary>
        /// Both dates start as default(DateTime), with year 1, and count as empty in CheckMandatory
        /// until they are set or bound.
        /// </summary>
        private DateTime _dateSouhaitee;
        /// <summary>
        /// Both quantities start at 0, which CheckMandatory treats as empty when the field is
        /// required.
        /// </summary>
        private decimal _quantiteDemande;
        private decimal _quantiteServieTotale;
        private string _note;
        private string _casier;
        private string _refExterne;
        private DateTime _dateTransfert;
        /// <summary>
        /// The record's own Libelle, stored directly as text. It is not the label of a link.
        /// </summary>
        private string _libelle;
        #endregion

        #region Properties

        public PersonnalisationDemandeSortieMagasin Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }
        /// <summary>
        /// Read-only text for the screen. Editing it has no effect on what BindToEntity stores.
        /// </summary>
        public string StatutLibelle
        {
            get => _statutLibelle;
            set => SetProperty(ref _statutLibelle, value);
        }

        public string Statut
        {
            get => _statut;
            set => SetProperty(ref _statut, value);
        }

        public string ImputationPersonneLibelle
        {
            get => _imputationPersonneLibelle;
            set => SetProperty(ref _imputationPersonneLibelle, value);
        }

        public string ImputationPersonne
        {
            get => _imputationPersonne;
            set => SetProperty(ref _imputationPersonne, value);
        }

        public string ImputationInterventionLibelle
        {
            get => _imputationInterventionLibelle;
            set => SetProperty(ref _imputationInterventionLibelle, value);
        }

        public string ImputationIntervention
        {
            get => _imputationIntervention;
            set => SetProperty(ref _imputationIntervention, value);
        }

        public string ImputationEtablissementLibelle
        {
            get => _imputationEtablissementLibelle;
            set => SetProperty(ref _imputationEtablissementLibelle, value);
        }

        public string ImputationEtablissement
        {
            get => _imputationEtablissement;
            set => SetProperty(ref _imputationEtablissement, value);
        }

        public string ArticleLibelle
        {
            get => _articleLibelle;
            set => SetProperty(ref _articleLibelle, value);
        }

        public string Article
        {
            get => _article;
            set => SetProperty(ref _article, value);
        }

        public string MagasinLibelle
        {
            get => _magasinLibelle;
            set => SetProperty(ref _magasinLibelle, value);
        }

        public string Magasin
        {
            get => _magasin;
            set => SetProperty(ref _magasin, value);
        }

        public DateTime DateSouhaitee
        {
            get => _dateSouhaitee;
            set => SetProperty(ref _dateSouhaitee, value);
        }

        /// <summary>
        /// Zero or negative fails the required test. For example, 0 and -1 fail while 0.5 passes.
        /// </summary>
        public decimal QuantiteDemande
        {
            get => _quantiteDemande;
            set => SetProperty(ref _quantiteDemande, value);
        }

        public decimal QuantiteServieTotale
        {
            get => _quantiteServieTotale;
            set => SetProperty(ref _quantiteServieTotale, value);
        }

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        public string Casier
        {
            get => _casier;
            set => SetProperty(ref _casier, value);
        }

        public string RefExterne
        {
            get => _refExterne;
            set => SetProperty(ref _refExterne, value);
        }

        public DateTime DateTransfert
        {
            get => _dateTransfert;
            set => SetProperty(ref _dateTransfert, value);
        }

        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }
        #endregion

        #region Binding

        /// <summary>
        /// Copies Entity into the properties. For each link, the label comes from the linked object
        /// and the id from its Id property.
        /// </summary>
        public override void BindToView()
        {
            // Without an Entity the properties keep their previous values.
            if (Entity != null)
            {
                // When the link is absent the label becomes "" and not null, while the id on the
                // next line may stay null.
                StatutLibelle = Entity.Statut?.Libelle ?? "";
                Statut = Entity.StatutId;
                ImputationPersonneLibelle = Entity.ImputationPersonne?.Libelle ?? "";
                ImputationPersonne = Entity.ImputationPersonneId;
                ImputationInterventionLibelle = Entity.ImputationIntervention?.Libelle ?? "";
                ImputationIntervention = Entity.ImputationInterventionId;
                ImputationEtablissementLibelle = Entity.ImputationEtablissement?.Libelle ?? "";
                ImputationEtablissement = Entity.ImputationEtablissementId;
                ArticleLibelle = Entity.Article?.Libelle ?? "";
                Article = Entity.ArticleId;
                MagasinLibelle = Entity.Magasin?.Libelle ?? "";
                Magasin = Entity.MagasinId;
                DateSouhaitee = Entity.DateSouhaitee;
                QuantiteDemande = Entity.QuantiteDemande;
                QuantiteServieTotale = Entity.QuantiteServieTotale;
                Note = Entity.Note;
                Casier = Entity.Casier;
                RefExterne = Entity.RefExterne;
                DateTransfert = Entity.DateTransfert;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Writes the screen values back. Links are rebuilt from their ids through
        /// DomainObjectFactory.GetObject and cast to their types, and the label properties are not
        /// used.
        /// </summary>
        public override void BindToEntity()
        {
            // Without an Entity nothing is written, so edits exist only in the view model.
            if (Entity != null)
            {
                // The cast is explicit, so GetObject must return a dao.Statut or null for this id,
                // or the assignment throws.
                Entity.Statut = (dao.Statut)DomainObjectFactory.GetObject<dao.Statut>(Statut);
                Entity.ImputationPersonne = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(ImputationPersonne);
                Entity.ImputationIntervention = (dao.Intervention)DomainObjectFactory.GetObject<dao.Intervention>(ImputationIntervention);
                Entity.ImputationEtablissement = (dao.Etablissement)DomainObjectFactory.GetObject<dao.Etablissement>(ImputationEtablissement);
                Entity.Article = (dao.Article)DomainObjectFactory.GetObject<dao.Article>(Article);
                Entity.Magasin = (dao.Magasin)DomainObjectFactory.GetObject<dao.Magasin>(Magasin);
                // Dates and quantities are copied as they are, including an unset year-1 date or a
                // zero quantity.
                Entity.DateSouhaitee = DateSouhaitee;
                Entity.QuantiteDemande = QuantiteDemande;
                Entity.QuantiteServieTotale = QuantiteServieTotale;
                Entity.Note = Note;
                Entity.Casier = Casier;
                Entity.RefExterne = RefExterne;
                Entity.DateTransfert = DateTransfert;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// False as soon as one required field is empty: null or "" for a text or a link, a year
        /// before 1902 for a date, zero or less for a number.
        /// </summary>
        public bool CheckMandatory()
        {
            // Checks run in field order and return false at the first required field that is
            // empty. The caller is not told which field it was.
            if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut))
                return false;
            if (Personnalisation.ImputationPersonne.Required && string.IsNullOrEmpty(ImputationPersonne))
                return false;
            if (Personnalisation.ImputationIntervention.Required && string.IsNullOrEmpty(ImputationIntervention))
                return false;
            if (Personnalisation.ImputationEtablissement.Required && string.IsNullOrEmpty(ImputationEtablissement))
                return false;
            if (Personnalisation.Article.Required && string.IsNullOrEmpty(Article))
                return false;
            if (Personnalisation.Magasin.Required && string.IsNullOrEmpty(Magasin))
                return false;
            // Example: DateSouhaitee left at default has year 1 < 1902, so the method returns
            // false if that field is required.
            if (Personnalisation.DateSouhaitee.Required && DateSouhaitee.Year < 1902)
                return false;
            // Uses <= 0 rather than == 0, so a negative quantity is also taken as missing.
            if (Personnalisation.QuantiteDemande.Required && QuantiteDemande <= 0)
                return false;
            // The same rule holds for the total quantity served, so a required field with nothing
            // served yet fails.
            if (Personnalisation.QuantiteServieTotale.Required && QuantiteServieTotale <= 0)
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.Casier.Required && string.IsNullOrEmpty(Casier))
                return false;
            if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne))
                return false;
            if (Personnalisation.DateTransfert.Required && DateTransfert.Year < 1902)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;
            // Reached when every required field holds a value, and always when no flag is
            // Required.
            return true;
        }

        #endregion
    }
}


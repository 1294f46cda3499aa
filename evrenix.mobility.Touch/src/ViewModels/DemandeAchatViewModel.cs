/*
 * Holds a DemandeAchat's values as separate bindable properties for editing. BindToView fills them
 * from Entity, the screen edits them, and BindToEntity writes them into that same Entity object.
 * Only the id of each link goes back, resolved to an object through DomainObjectFactory, so
 * editing a label alone changes nothing stored. Neither bind method saves anything, and both do
 * nothing when Entity is null. CheckMandatory reads only the bindable properties, so it judges the
 * screen's current values even before BindToEntity has run.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Base of the DemandeAchat screens. BindToView copies the stored record into the bindable
    /// properties, BindToEntity copies them back; a link is kept as its id with its label beside it.
    /// CheckMandatory tests the screen values against the required flags of Personnalisation.
    /// </summary>
    public class DemandeAchatViewModel : EntityViewModel<dao.DemandeAchat>
    {
        #region Attributes

        /// <summary>
        /// Created up front so CheckMandatory can read the Required flags before any customisation
        /// is assigned. Setting this to null would make CheckMandatory throw.
        /// </summary>
        private PersonnalisationDemandeAchat _personnalisation = new PersonnalisationDemandeAchat();
        private string _designation;
        private string _referenceFournisseur;
        private string _statutLibelle;
        private string _statut;
        private string _typeAchatVenteLibelle;
        private string _typeAchatVente;
        /// <summary>
        /// Starts at 0, so a required quantity fails CheckMandatory until a value above zero is
        /// entered.
        /// </summary>
        private decimal _quantiteAchatVente;
        private string _uniteAchatVenteLibelle;
        private string _uniteAchatVente;
        private string _imputationInterventionLibelle;
        private string _imputationIntervention;
        private string _articleLibelle;
        private string _article;
        private string _magasinLibelle;
        private string _magasin;
        private string _fournisseurLibelle;
        private string _fournisseur;
        private string _imputationPersonneLibelle;
        private string _imputationPersonne;
        private string _note;
        private string _imputationEtablissementLibelle;
        private string _imputationEtablissement;
        /// <summary>
        /// Starts at DateTime.MinValue (year 1), which CheckMandatory treats as empty when the date
        /// is required.
        /// </summary>
        private DateTime _dateAchatVente;
        private string _adresseLivraisonLibelle;
        private string _adresseLivraison;
        private string _libelle;
        #endregion

        #region Properties

        /// <summary>
        /// Replacing this object changes the rules CheckMandatory applies from its next call;
        /// nothing is rechecked at the moment of the change.
        /// </summary>
        public PersonnalisationDemandeAchat Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }
        public string Designation
        {
            get => _designation;
            set => SetProperty(ref _designation, value);
        }

        public string ReferenceFournisseur
        {
            get => _referenceFournisseur;
            set => SetProperty(ref _referenceFournisseur, value);
        }

        /// <summary>
        /// The label is for display only and BindToEntity never reads it; the stored link comes
        /// from Statut.
        /// </summary>
        public string StatutLibelle
        {
            get => _statutLibelle;
            set => SetProperty(ref _statutLibelle, value);
        }

        /// <summary>
        /// Holds the id of the linked Statut, which BindToEntity writes back; CheckMandatory counts
        /// null or "" as empty.
        /// </summary>
        public string Statut
        {
            get => _statut;
            set => SetProperty(ref _statut, value);
        }

        public string TypeAchatVenteLibelle
        {
            get => _typeAchatVenteLibelle;
            set => SetProperty(ref _typeAchatVenteLibelle, value);
        }

        public string TypeAchatVente
        {
            get => _typeAchatVente;
            set => SetProperty(ref _typeAchatVente, value);
        }

        public decimal QuantiteAchatVente
        {
            get => _quantiteAchatVente;
            set => SetProperty(ref _quantiteAchatVente, value);
        }

        public string UniteAchatVenteLibelle
        {
            get => _uniteAchatVenteLibelle;
            set => SetProperty(ref _uniteAchatVenteLibelle, value);
        }

        public string UniteAchatVente
        {
            get => _uniteAchatVente;
            set => SetProperty(ref _uniteAchatVente, value);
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

        public string FournisseurLibelle
        {
            get => _fournisseurLibelle;
            set => SetProperty(ref _fournisseurLibelle, value);
        }

        public string Fournisseur
        {
            get => _fournisseur;
            set => SetProperty(ref _fournisseur, value);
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

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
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

        public DateTime DateAchatVente
        {
            get => _dateAchatVente;
            set => SetProperty(ref _dateAchatVente, value);
        }

        public string AdresseLivraisonLibelle
        {
            get => _adresseLivraisonLibelle;
            set => SetProperty(ref _adresseLivraisonLibelle, value);
        }

        public string AdresseLivraison
        {
            get => _adresseLivraison;
            set => SetProperty(ref _adresseLivraison, value);
        }

        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }
        #endregion

        #region Binding

        /// <summary>
        /// Each label becomes "" when its link object is null. Ids, texts, the quantity and the
        /// date are copied as they are, nulls included.
        /// </summary>
        public override void BindToView()
        {
            // With no Entity every property keeps its current value, including values left by an
            // earlier record.
            if (Entity != null)
            {
                Designation = Entity.Designation;
                ReferenceFournisseur = Entity.ReferenceFournisseur;
                StatutLibelle = Entity.Statut?.Libelle ?? "";
                Statut = Entity.StatutId;
                TypeAchatVenteLibelle = Entity.TypeAchatVente?.Libelle ?? "";
                TypeAchatVente = Entity.TypeAchatVenteId;
                // A stored 0 is copied as is and then fails a required quantity check; the same
                // holds for a stored DateTime.MinValue.
                QuantiteAchatVente = Entity.QuantiteAchatVente;
                UniteAchatVenteLibelle = Entity.UniteAchatVente?.Libelle ?? "";
                UniteAchatVente = Entity.UniteAchatVenteId;
                ImputationInterventionLibelle = Entity.ImputationIntervention?.Libelle ?? "";
                ImputationIntervention = Entity.ImputationInterventionId;
                ArticleLibelle = Entity.Article?.Libelle ?? "";
                Article = Entity.ArticleId;
                MagasinLibelle = Entity.Magasin?.Libelle ?? "";
                Magasin = Entity.MagasinId;
                FournisseurLibelle = Entity.Fournisseur?.Libelle ?? "";
                Fournisseur = Entity.FournisseurId;
                ImputationPersonneLibelle = Entity.ImputationPersonne?.Libelle ?? "";
                ImputationPersonne = Entity.ImputationPersonneId;
                Note = Entity.Note;
                ImputationEtablissementLibelle = Entity.ImputationEtablissement?.Libelle ?? "";
                ImputationEtablissement = Entity.ImputationEtablissementId;
                DateAchatVente = Entity.DateAchatVente;
                AdresseLivraisonLibelle = Entity.AdresseLivraison?.Libelle ?? "";
                AdresseLivraison = Entity.AdresseLivraisonId;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Writes into the existing Entity object in place. Every listed field is overwritten,
        /// including those the screen did not touch. Calling this without a prior BindToView on the
        /// same Entity replaces stored values with nulls, 0 or DateTime.MinValue.
        /// </summary>
        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.Designation = Designation;
                Entity.ReferenceFournisseur = ReferenceFournisseur;
                // Each id is turned back into an object with DomainObjectFactory.GetObject and
                // cast to the property's type. A round trip with no edits passes back the same ids
                // that BindToView read.
                Entity.Statut = (dao.Statut)DomainObjectFactory.GetObject<dao.Statut>(Statut);
                Entity.TypeAchatVente = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeAchatVente);
                Entity.QuantiteAchatVente = QuantiteAchatVente;
                Entity.UniteAchatVente = (dao.UniteGestion)DomainObjectFactory.GetObject<dao.UniteGestion>(UniteAchatVente);
                Entity.ImputationIntervention = (dao.Intervention)DomainObjectFactory.GetObject<dao.Intervention>(ImputationIntervention);
                Entity.Article = (dao.Article)DomainObjectFactory.GetObject<dao.Article>(Article);
                Entity.Magasin = (dao.Magasin)DomainObjectFactory.GetObject<dao.Magasin>(Magasin);
                // Fournisseur, ImputationEtablissement and AdresseLivraison all resolve as
                // dao.Etablissement, and TypeAchatVente as dao.CodeLibelle. A new link added here
                // needs the same type as its entity property for the cast.
                Entity.Fournisseur = (dao.Etablissement)DomainObjectFactory.GetObject<dao.Etablissement>(Fournisseur);
                Entity.ImputationPersonne = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(ImputationPersonne);
                Entity.Note = Note;
                Entity.ImputationEtablissement = (dao.Etablissement)DomainObjectFactory.GetObject<dao.Etablissement>(ImputationEtablissement);
                Entity.DateAchatVente = DateAchatVente;
                Entity.AdresseLivraison = (dao.Etablissement)DomainObjectFactory.GetObject<dao.Etablissement>(AdresseLivraison);
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// False as soon as one required field is empty: null or "" for a text or a link, a year
        /// before 1902 for a date, zero or less for a number.
        /// </summary>
        public bool CheckMandatory()
        {
            // The checks run in field order and stop at the first failure. Only a bool comes back,
            // so the caller cannot tell which field was missing. A field whose Required flag is
            // off is never tested.
            if (Personnalisation.Designation.Required && string.IsNullOrEmpty(Designation))
                return false;
            if (Personnalisation.ReferenceFournisseur.Required && string.IsNullOrEmpty(ReferenceFournisseur))
                return false;
            // A link counts as filled when its id is non-empty, whatever its label shows, and a
            // text made only of spaces also passes string.IsNullOrEmpty.
            if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut))
                return false;
            if (Personnalisation.TypeAchatVente.Required && string.IsNullOrEmpty(TypeAchatVente))
                return false;
            // Example: 0 and -2 fail, while 0.5 passes.
            if (Personnalisation.QuantiteAchatVente.Required && QuantiteAchatVente <= 0)
                return false;
            if (Personnalisation.UniteAchatVente.Required && string.IsNullOrEmpty(UniteAchatVente))
                return false;
            if (Personnalisation.ImputationIntervention.Required && string.IsNullOrEmpty(ImputationIntervention))
                return false;
            if (Personnalisation.Article.Required && string.IsNullOrEmpty(Article))
                return false;
            if (Personnalisation.Magasin.Required && string.IsNullOrEmpty(Magasin))
                return false;
            if (Personnalisation.Fournisseur.Required && string.IsNullOrEmpty(Fournisseur))
                return false;
            if (Personnalisation.ImputationPersonne.Required && string.IsNullOrEmpty(ImputationPersonne))
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.ImputationEtablissement.Required && string.IsNullOrEmpty(ImputationEtablissement))
                return false;
            // Only the year is compared: the default DateTime (year 1) and any date in 1901 fail,
            // and any date in 1902 passes.
            if (Personnalisation.DateAchatVente.Required && DateAchatVente.Year < 1902)
                return false;
            if (Personnalisation.AdresseLivraison.Required && string.IsNullOrEmpty(AdresseLivraison))
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;
            // Reached only when every field flagged Required holds a value, or when no flag is
            // set.
            return true;
        }

        #endregion
    }
}


/*
 * Holds the editable state of one dao.Devis for the view. Each entity column is mirrored in a
 * property backed by a field and set through the base SetProperty. Each related record is mirrored
 * twice, once as an id and once as a display label. BindToView copies the entity into these
 * properties. BindToEntity writes them back and rebuilds the related objects from the ids through
 * DomainObjectFactory. CheckMandatory tests the properties against the per-field Required flags
 * held by Personnalisation. Labels are filled only by BindToView and are never written back, so
 * they fall out of step if an id is changed between the two calls.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// View model over dao.Devis; the entity is reached through the inherited Entity property,
    /// which every bind method reads or writes.
    /// </summary>
    public class DevisViewModel : EntityViewModel<dao.Devis>
    {		
        /// <summary>
        /// Starts as a fresh PersonnalisationDevise so CheckMandatory can run before any
        /// configuration is assigned; that method dereferences it on every call, so assigning null
        /// makes it throw NullReferenceException.
        /// </summary>
        private PersonnalisationDevis _personnalisation = new PersonnalisationDevis();
        public PersonnalisationDevis Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }

        private string _code;
        public string Code { get => _code; set => SetProperty(ref _code, value); }

        private string _commentaireDebut;
        public string CommentaireDebut { get => _commentaireDebut; set => SetProperty(ref _commentaireDebut, value); }

        private string _commentaireFin;
        public string CommentaireFin { get => _commentaireFin; set => SetProperty(ref _commentaireFin, value); }

        /// <summary>
        /// DateTime is a value type, so an unset date holds its default with Year 1; CheckMandatory
        /// treats any year up to 1901 as empty.
        /// </summary>
        private DateTime _dateRelance;
        public DateTime DateRelance { get => _dateRelance; set => SetProperty(ref _dateRelance, value); }

        private DateTime _dateValidite;
        public DateTime DateValidite { get => _dateValidite; set => SetProperty(ref _dateValidite, value); }

        private string _imputationsCodeParc;
        public string ImputationsCodeParc { get => _imputationsCodeParc; set => SetProperty(ref _imputationsCodeParc, value); }

        /// <summary>
        /// Amounts are decimal and start at 0, which CheckMandatory counts as missing when the
        /// field is required.
        /// </summary>
        private decimal _montant;
        public decimal Montant { get => _montant; set => SetProperty(ref _montant, value); }

        private decimal _montantTTC;
        public decimal MontantTTC { get => _montantTTC; set => SetProperty(ref _montantTTC, value); }

        /// <summary>
        /// The currency amounts are copied as they are in both directions; nothing in this class
        /// derives them from Montant or TauxDevise.
        /// </summary>
        private decimal _montantDevise;
        public decimal MontantDevise { get => _montantDevise; set => SetProperty(ref _montantDevise, value); }

        private decimal _montantDeviseTTC;
        public decimal MontantDeviseTTC { get => _montantDeviseTTC; set => SetProperty(ref _montantDeviseTTC, value); }

        private string _note;
        public string Note { get => _note; set => SetProperty(ref _note, value); }

        private string _noteAcceptation;
        public string NoteAcceptation { get => _noteAcceptation; set => SetProperty(ref _noteAcceptation, value); }

        private string _numCommande;
        public string NumCommande { get => _numCommande; set => SetProperty(ref _numCommande, value); }

        /// <summary>
        /// Copied unchanged both ways; when required, CheckMandatory rejects a rate of zero or
        /// below.
        /// </summary>
        private decimal _tauxDevise;
        public decimal TauxDevise { get => _tauxDevise; set => SetProperty(ref _tauxDevise, value); }

        /// <summary>
        /// Each related record is kept as a pair: the Libelle property holds the related object's
        /// label for display and the plain property holds its id. BindToEntity writes back only the
        /// id, and only BindToView refreshes the label.
        /// </summary>
        private string _clientLibelle;
        public string ClientLibelle { get => _clientLibelle; set => SetProperty(ref _clientLibelle, value); }

        private string _client;
        public string Client { get => _client; set => SetProperty(ref _client, value); }

        private string _causeRefusLibelle;
        public string CauseRefusLibelle { get => _causeRefusLibelle; set => SetProperty(ref _causeRefusLibelle, value); }

        private string _causeRefus;
        public string CauseRefus { get => _causeRefus; set => SetProperty(ref _causeRefus, value); }

        private string _conditionsPaiementLibelle;
        public string ConditionsPaiementLibelle { get => _conditionsPaiementLibelle; set => SetProperty(ref _conditionsPaiementLibelle, value); }

        private string _conditionsPaiement;
        public string ConditionsPaiement { get => _conditionsPaiement; set => SetProperty(ref _conditionsPaiement, value); }

        private string _modeReglementLibelle;
        public string ModeReglementLibelle { get => _modeReglementLibelle; set => SetProperty(ref _modeReglementLibelle, value); }

        private string _modeReglement;
        public string ModeReglement { get => _modeReglement; set => SetProperty(ref _modeReglement, value); }

        private string _incotermLibelle;
        public string IncotermLibelle { get => _incotermLibelle; set => SetProperty(ref _incotermLibelle, value); }

        private string _incoterm;
        public string Incoterm { get => _incoterm; set => SetProperty(ref _incoterm, value); }

        private string _deviseLibelle;
        public string DeviseLibelle { get => _deviseLibelle; set => SetProperty(ref _deviseLibelle, value); }

        private string _devise;
        public string Devise { get => _devise; set => SetProperty(ref _devise, value); }

        private string _opportuniteLibelle;
        public string OpportuniteLibelle { get => _opportuniteLibelle; set => SetProperty(ref _opportuniteLibelle, value); }

        private string _opportunite;
        public string Opportunite { get => _opportunite; set => SetProperty(ref _opportunite, value); }

        private string _typeDevisLibelle;
        public string TypeDevisLibelle { get => _typeDevisLibelle; set => SetProperty(ref _typeDevisLibelle, value); }

        private string _typeDevis;
        public string TypeDevis { get => _typeDevis; set => SetProperty(ref _typeDevis, value); }

        private string _statutLibelle;
        public string StatutLibelle { get => _statutLibelle; set => SetProperty(ref _statutLibelle, value); }

        private string _statut;
        public string Statut { get => _statut; set => SetProperty(ref _statut, value); }

        private string _sousStatutLibelle;
        public string SousStatutLibelle { get => _sousStatutLibelle; set => SetProperty(ref _sousStatutLibelle, value); }

        private string _sousStatut;
        public string SousStatut { get => _sousStatut; set => SetProperty(ref _sousStatut, value); }

        private string _interlocuteurLibelle;
        public string InterlocuteurLibelle { get => _interlocuteurLibelle; set => SetProperty(ref _interlocuteurLibelle, value); }

        private string _interlocuteur;
        public string Interlocuteur { get => _interlocuteur; set => SetProperty(ref _interlocuteur, value); }

        private string _vendeurLibelle;
        public string VendeurLibelle { get => _vendeurLibelle; set => SetProperty(ref _vendeurLibelle, value); }

        private string _vendeur;
        public string Vendeur { get => _vendeur; set => SetProperty(ref _vendeur, value); }

        private string _serviceEquipeVendeurLibelle;
        public string ServiceEquipeVendeurLibelle { get => _serviceEquipeVendeurLibelle; set => SetProperty(ref _serviceEquipeVendeurLibelle, value); }

        private string _serviceEquipeVendeur;
        public string ServiceEquipeVendeur { get => _serviceEquipeVendeur; set => SetProperty(ref _serviceEquipeVendeur, value); }

        /// <summary>
        /// Integer counter; a required Indice must be at least 1 to pass CheckMandatory.
        /// </summary>
        private int _indice;
        public int Indice { get => _indice; set => SetProperty(ref _indice, value); }

        private string _refExterne;
        public string RefExterne { get => _refExterne; set => SetProperty(ref _refExterne, value); }

        /// <summary>
        /// Copied both ways like any other field; no bind method here stamps it with the current
        /// time.
        /// </summary>
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }

        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


        #region Accesseurs
        #region Méthodes

        /// <summary>
        /// Adds nothing to the base initialisation and returns its task unchanged.
        /// </summary>
        public override Task Init(dao.Devis dao)
        {
            return base.Init(dao);
        }
        
        /// <summary>
        /// Copies the current Entity into the view properties, overwriting any edits made since the
        /// last bind.
        /// </summary>
        public override void BindToView()
        {
            // With a null Entity every property keeps its previous value rather than being
            // cleared.
            if (Entity != null)
            {
                Code = Entity.Code;
                CommentaireDebut = Entity.CommentaireDebut;
                CommentaireFin = Entity.CommentaireFin;
                DateRelance = Entity.DateRelance;
                DateValidite = Entity.DateValidite;
                ImputationsCodeParc = Entity.ImputationsCodeParc;
                Montant = Entity.Montant;
                MontantTTC = Entity.MontantTTC;
                MontantDevise = Entity.MontantDevise;
                MontantDeviseTTC = Entity.MontantDeviseTTC;
                Note = Entity.Note;
                NoteAcceptation = Entity.NoteAcceptation;
                NumCommande = Entity.NumCommande;
                TauxDevise = Entity.TauxDevise;
                // When the navigation object is absent the label falls back to an empty string,
                // while the id is read separately from ClientId. A set ClientId with no loaded
                // Client therefore gives an id with an empty label, and the same holds for each
                // pair below.
                ClientLibelle = Entity.Client?.Libelle ?? "";
                Client = Entity.ClientId;
                CauseRefusLibelle = Entity.CauseRefus?.Libelle ?? "";
                CauseRefus = Entity.CauseRefusId;
                ConditionsPaiementLibelle = Entity.ConditionsPaiement?.Libelle ?? "";
                ConditionsPaiement = Entity.ConditionsPaiementId;
                ModeReglementLibelle = Entity.ModeReglement?.Libelle ?? "";
                ModeReglement = Entity.ModeReglementId;
                IncotermLibelle = Entity.Incoterm?.Libelle ?? "";
                Incoterm = Entity.IncotermId;
                DeviseLibelle = Entity.Devise?.Libelle ?? "";
                Devise = Entity.DeviseId;
                OpportuniteLibelle = Entity.Opportunite?.Libelle ?? "";
                Opportunite = Entity.OpportuniteId;
                TypeDevisLibelle = Entity.TypeDevis?.Libelle ?? "";
                TypeDevis = Entity.TypeDevisId;
                StatutLibelle = Entity.Statut?.Libelle ?? "";
                Statut = Entity.StatutId;
                SousStatutLibelle = Entity.SousStatut?.Libelle ?? "";
                SousStatut = Entity.SousStatutId;
                InterlocuteurLibelle = Entity.Interlocuteur?.Libelle ?? "";
                Interlocuteur = Entity.InterlocuteurId;
                VendeurLibelle = Entity.Vendeur?.Libelle ?? "";
                Vendeur = Entity.VendeurId;
                ServiceEquipeVendeurLibelle = Entity.ServiceEquipeVendeur?.Libelle ?? "";
                ServiceEquipeVendeur = Entity.ServiceEquipeVendeurId;
                Indice = Entity.Indice;
                RefExterne = Entity.RefExterne;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Writes the view properties onto Entity. Scalar values are copied directly, related
        /// records are rebuilt from the stored ids, and the Libelle display properties are not
        /// read.
        /// </summary>
        public override void BindToEntity()
        {
            // With no Entity the edits remain only in the view model.
            if (Entity != null)
            {
                Entity.Code = Code;
                Entity.CommentaireDebut = CommentaireDebut;
                Entity.CommentaireFin = CommentaireFin;
                Entity.DateRelance = DateRelance;
                Entity.DateValidite = DateValidite;
                Entity.ImputationsCodeParc = ImputationsCodeParc;
                Entity.Montant = Montant;
                Entity.MontantTTC = MontantTTC;
                Entity.MontantDevise = MontantDevise;
                Entity.MontantDeviseTTC = MontantDeviseTTC;
                Entity.Note = Note;
                Entity.NoteAcceptation = NoteAcceptation;
                Entity.NumCommande = NumCommande;
                Entity.TauxDevise = TauxDevise;
                // Assigns the navigation object that DomainObjectFactory returns for the stored id
                // rather than setting ClientId directly; every related record below follows the
                // same pattern.
                Entity.Client = DomainObjectFactory.GetObject<dao.Etablissement>(Client);
                // CauseRefus, ModeReglement, Incoterm, TypeDevis and ServiceEquipeVendeur all
                // resolve to dao.CodeLibelle, so the type system cannot catch an id passed to the
                // wrong one of them.
                Entity.CauseRefus = DomainObjectFactory.GetObject<dao.CodeLibelle>(CauseRefus);
                Entity.ConditionsPaiement = DomainObjectFactory.GetObject<ConditionPaiement>(ConditionsPaiement);
                Entity.ModeReglement = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglement);
                Entity.Incoterm = DomainObjectFactory.GetObject<dao.CodeLibelle>(Incoterm);
                Entity.Devise = DomainObjectFactory.GetObject<Devise>(Devise);
                Entity.Opportunite = DomainObjectFactory.GetObject<dao.SectionBudgetaire>(Opportunite);
                Entity.TypeDevis = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeDevis);
                Entity.Statut = DomainObjectFactory.GetObject<Statut>(Statut);
                Entity.SousStatut = DomainObjectFactory.GetObject<SousStatut>(SousStatut);
                // Interlocuteur and Vendeur both resolve to dao.Personne, each from its own id.
                Entity.Interlocuteur = DomainObjectFactory.GetObject<dao.Personne>(Interlocuteur);
                Entity.Vendeur = DomainObjectFactory.GetObject<dao.Personne>(Vendeur);
                Entity.ServiceEquipeVendeur = DomainObjectFactory.GetObject<dao.CodeLibelle>(ServiceEquipeVendeur);
                Entity.Indice = Indice;
                Entity.RefExterne = RefExterne;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Returns false at the first required field found empty and true when every required field
        /// has a value. It does not report which field failed, and fields whose Required flag is
        /// off are never inspected.
        /// </summary>
        public bool CheckMandatory()
        {

            // Text and id fields count as empty only when null or ""; a value of spaces still
            // passes, since IsNullOrEmpty does not trim.
            if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code))
                return false;
            if (Personnalisation.CommentaireDebut.Required && string.IsNullOrEmpty(CommentaireDebut))
                return false;
            if (Personnalisation.CommentaireFin.Required && string.IsNullOrEmpty(CommentaireFin))
                return false;
            // Date example: an unset DateRelance has Year 1 and fails when required; 1901-12-31
            // also fails, while 1902-01-01 passes.
            if (Personnalisation.DateRelance.Required && DateRelance.Year <= 1901 )
                return false;
            if (Personnalisation.DateValidite.Required && DateValidite.Year <= 1901 )
                return false;
            if (Personnalisation.ImputationsCodeParc.Required && string.IsNullOrEmpty(ImputationsCodeParc))
                return false;
            // A required amount must be strictly positive: 0.00 or -5 fails, 0.01 passes.
            if (Personnalisation.Montant.Required && Montant <= 0 )
                return false;
            if (Personnalisation.MontantTTC.Required && MontantTTC <= 0 )
                return false;
            if (Personnalisation.MontantDevise.Required && MontantDevise <= 0 )
                return false;
            if (Personnalisation.MontantDeviseTTC.Required && MontantDeviseTTC <= 0 )
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.NoteAcceptation.Required && string.IsNullOrEmpty(NoteAcceptation))
                return false;
            if (Personnalisation.NumCommande.Required && string.IsNullOrEmpty(NumCommande))
                return false;
            if (Personnalisation.TauxDevise.Required && TauxDevise <= 0 )
                return false;
            // Id checks look only at the stored id, not at its label, so a related record with an
            // id and an empty label passes.
            if (Personnalisation.Client.Required && string.IsNullOrEmpty(Client))
                return false;
            if (Personnalisation.CauseRefus.Required && string.IsNullOrEmpty(CauseRefus))
                return false;
            if (Personnalisation.ConditionsPaiement.Required && string.IsNullOrEmpty(ConditionsPaiement))
                return false;
            if (Personnalisation.ModeReglement.Required && string.IsNullOrEmpty(ModeReglement))
                return false;
            if (Personnalisation.Incoterm.Required && string.IsNullOrEmpty(Incoterm))
                return false;
            if (Personnalisation.Devise.Required && string.IsNullOrEmpty(Devise))
                return false;
            if (Personnalisation.Opportunite.Required && string.IsNullOrEmpty(Opportunite))
                return false;
            if (Personnalisation.TypeDevis.Required && string.IsNullOrEmpty(TypeDevis))
                return false;
            if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut))
                return false;
            if (Personnalisation.SousStatut.Required && string.IsNullOrEmpty(SousStatut))
                return false;
            if (Personnalisation.Interlocuteur.Required && string.IsNullOrEmpty(Interlocuteur))
                return false;
            if (Personnalisation.Vendeur.Required && string.IsNullOrEmpty(Vendeur))
                return false;
            if (Personnalisation.ServiceEquipeVendeur.Required && string.IsNullOrEmpty(ServiceEquipeVendeur))
                return false;
            // Indice example: 0 fails when required, 1 passes.
            if (Personnalisation.Indice.Required && Indice <= 0 )
                return false;
            if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne))
                return false;
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901 )
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            // Reached only when no required field was found empty, which includes the case where
            // no field is required at all.
            return true;
        }

        #endregion
        #endregion
    }
}

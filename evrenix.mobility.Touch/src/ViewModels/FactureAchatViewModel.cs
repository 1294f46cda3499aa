/*
 * Mirrors a FactureAchat entity as bindable properties for a purchase invoice form. Each linked
 * record (Statut, Devise, ModeReglement, ImputationSociete) is carried as two strings: an id that
 * travels both ways and a label that is only read in. BindToView fills both from Entity.
 * BindToEntity writes plain values back and rebuilds each link from its id through
 * DomainObjectFactory. CheckMandatory tests each field that Personnalisation marks required and
 * returns false at the first one with no value.
 */
using System;
using dao;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewModels
{
    [Preserve(AllMembers = true)]
    public class FactureAchatViewModel : EntityViewModel<FactureAchat>
    {
        public PersonnalisationFactureAchat Personnalisation
        {
            get => _personnalisation; 
            set => SetProperty(ref _personnalisation, value);
        }

        /// <summary>
        /// Starts with a fresh rules object, so CheckMandatory never reads a null Personnalisation
        /// unless the setter assigns one.
        /// </summary>
        private PersonnalisationFactureAchat _personnalisation = new PersonnalisationFactureAchat();
        
        private string _numeroFacture;
        public string NumeroFacture {get => _numeroFacture; set => SetProperty(ref _numeroFacture, value);}
        
        /// <summary>
        /// Display text only: BindToView sets it and BindToEntity never writes it back. The same
        /// pattern holds for DeviseLibelle, ModeReglementLibelle and ImputationSocieteLibelle.
        /// </summary>
        private string _statutLibelle;
        public string StatutLibelle {get => _statutLibelle; set => SetProperty(ref _statutLibelle, value);}
        
        /// <summary>
        /// Holds the id of the linked Statut. This is the value BindToEntity uses to rebuild the
        /// entity's Statut and the value CheckMandatory tests.
        /// </summary>
        private string _statut;
        public string Statut {get => _statut; set => SetProperty(ref _statut, value);}
        
        private DateTime _dateFacture;
        public DateTime DateFacture {get => _dateFacture; set => SetProperty(ref _dateFacture, value);}
        
        private DateTime _dateComptable;
        public DateTime DateComptable {get => _dateComptable; set => SetProperty(ref _dateComptable, value);}
        
        private DateTime _dateEcheance;
        public DateTime DateEcheance {get => _dateEcheance; set => SetProperty(ref _dateEcheance, value);}
        
        private string _deviseLibelle;
        public string DeviseLibelle {get => _deviseLibelle; set => SetProperty(ref _deviseLibelle, value);}
        
        private string _devise;
        public string Devise {get => _devise; set => SetProperty(ref _devise, value);}
        
        private decimal _montantHT;
        public decimal MontantHT {get => _montantHT; set => SetProperty(ref _montantHT, value);}
        
        private decimal _montantTTC;
        public decimal MontantTTC {get => _montantTTC; set => SetProperty(ref _montantTTC, value);}
        
        private string _note;
        public string Note {get => _note; set => SetProperty(ref _note, value);}
        
        private bool _avoir;
        public bool Avoir {get => _avoir; set => SetProperty(ref _avoir, value);}
        
        private string _modeReglementLibelle;
        public string ModeReglementLibelle {get => _modeReglementLibelle; set => SetProperty(ref _modeReglementLibelle, value);}
        
        private string _modeReglement;
        public string ModeReglement {get => _modeReglement; set => SetProperty(ref _modeReglement, value);}
        
        private string _imputationSocieteLibelle;
        public string ImputationSocieteLibelle {get => _imputationSocieteLibelle; set => SetProperty(ref _imputationSocieteLibelle, value);}
        
        private string _imputationSociete;
        public string ImputationSociete {get => _imputationSociete; set => SetProperty(ref _imputationSociete, value);}
        
        private string _refExterne;
        public string RefExterne {get => _refExterne; set => SetProperty(ref _refExterne, value);}
        
        private DateTime _dateTransfert;
        public DateTime DateTransfert {get => _dateTransfert; set => SetProperty(ref _dateTransfert, value);}
        
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro {get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value);}
        
        private string _libelle;
        public string Libelle {get => _libelle; set => SetProperty(ref _libelle, value);}


        public override Task Init(FactureAchat dao)
        {
            return base.Init(dao);
        }
 
        public override void BindToView()
        {
            // With no Entity nothing is copied, so the properties keep their previous values.
            if (Entity != null)
            {
                NumeroFacture = Entity.NumeroFacture;
                // When the entity has no linked Statut the label becomes "" rather than null.
                // Statut itself is read from StatutId, which does not go through the linked
                // object.
                StatutLibelle = Entity.Statut?.Libelle ?? "";
                Statut = Entity.StatutId;
                DateFacture = Entity.DateFacture;
                DateComptable = Entity.DateComptable;
                DateEcheance = Entity.DateEcheance;
                DeviseLibelle = Entity.Devise?.Libelle ?? "";
                Devise = Entity.DeviseId;
                MontantHT = Entity.MontantHT;
                MontantTTC = Entity.MontantTTC;
                Note = Entity.Note;
                Avoir = Entity.Avoir;
                ModeReglementLibelle = Entity.ModeReglement?.Libelle ?? "";
                ModeReglement = Entity.ModeReglementId;
                ImputationSocieteLibelle = Entity.ImputationSociete?.Libelle ?? "";
                ImputationSociete = Entity.ImputationSocieteId;
                RefExterne = Entity.RefExterne;
                DateTransfert = Entity.DateTransfert;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            // With no Entity nothing is written back.
            if (Entity != null)
            {
                Entity.NumeroFacture = NumeroFacture;
                // The entity's link is replaced with the object DomainObjectFactory returns for
                // the id, instead of assigning StatutId. Devise follows the same path,
                // ModeReglement as a CodeLibelle and ImputationSociete as an Etablissement.
                Entity.Statut = DomainObjectFactory.GetObject<dao.Statut>(Statut);
                Entity.DateFacture = DateFacture;
                Entity.DateComptable = DateComptable;
                Entity.DateEcheance = DateEcheance;
                Entity.Devise = DomainObjectFactory.GetObject<dao.Devise>(Devise);
                Entity.MontantHT = MontantHT;
                Entity.MontantTTC = MontantTTC;
                Entity.Note = Note;
                Entity.Avoir = Avoir;
                Entity.ModeReglement = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglement);
                Entity.ImputationSociete = DomainObjectFactory.GetObject<dao.Etablissement>(ImputationSociete);
                Entity.RefExterne = RefExterne;
                Entity.DateTransfert = DateTransfert;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        
        /// <summary>
        /// Tests fields in declaration order and stops at the first required one without a value.
        /// Strings fail on null or "", dates fail unless their year is above 1901, and amounts fail
        /// unless they are above zero. Avoir has no check here.
        /// </summary>
        public bool CheckMandatory()
        {
            if(Personnalisation.NumeroFacture.Required && string.IsNullOrEmpty(NumeroFacture))
            {
                return false;
            }
            // An empty id fails even when StatutLibelle holds text, because only the id is tested.
            if(Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut))
            {
                return false;
            }
            // The default DateTime has year 1, so a required DateFacture left unset fails, while
            // any date in 1902 or later passes.
            if(Personnalisation.DateFacture.Required && !(DateFacture.Year > 1901))
            {
                return false;
            }
            if(Personnalisation.DateComptable.Required && !(DateComptable.Year > 1901))
            {
                return false;
            }
            if(Personnalisation.DateEcheance.Required && !(DateEcheance.Year > 1901))
            {
                return false;
            }
            if(Personnalisation.Devise.Required && string.IsNullOrEmpty(Devise))
            {
                return false;
            }
            // A required amount must be strictly positive: 0m fails and so does -12.50m, while
            // 0.01m passes. MontantTTC follows the same rule.
            if(Personnalisation.MontantHT.Required && MontantHT <= 0m)
            {
                return false;
            }
            if(Personnalisation.MontantTTC.Required && MontantTTC <= 0m)
            {
                return false;
            }
            if(Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
            {
                return false;
            }
            if(Personnalisation.ModeReglement.Required && string.IsNullOrEmpty(ModeReglement))
            {
                return false;
            }
            if(Personnalisation.ImputationSociete.Required && string.IsNullOrEmpty(ImputationSociete))
            {
                return false;
            }
            if(Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne))
            {
                return false;
            }
            if(Personnalisation.DateTransfert.Required && !(DateTransfert.Year > 1901))
            {
                return false;
            }
            if(Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
            {
                return false;
            }
            if(Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
            {
                return false;
            }

            // Reached only when every required field passed its test, or when no field is marked
            // required.
            return true;
        }
    }
}

/*
 * Holds an editable copy of a sales invoice entity as properties set through the base SetProperty.
 * BindToView copies values out of Entity and splits each related object into a display label and
 * an id. BindToEntity writes the edited values back and rebuilds those related objects from the
 * ids through DomainObjectFactory. CheckMandatory uses the Personnalisation settings to decide
 * which fields must hold a value. Both bind methods do nothing while Entity is null.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
	public class FactureVenteViewModel : EntityViewModel<FactureVente>
	{
        public FactureVenteViewModel()
        {
        }

        /// <summary>
        /// Starts as a non-null instance because CheckMandatory reads one member of it for each
        /// checked field and would throw if it were replaced by null.
        /// </summary>
        PersonnalisationFactureVente _personnalisation = new PersonnalisationFactureVente();

          
		/// <summary>
		/// Uses the same SetProperty path as every other property, so swapping in a different set
		/// of field settings goes through the base class like a field edit.
		/// </summary>
		public PersonnalisationFactureVente Personnalisation
		{
			get
			{
				return this._personnalisation;
			}
			set
			{
				this.SetProperty(ref this._personnalisation, value);
			}
		}

        #region Attributes
		

        private string _numeroFacture;
        public string NumeroFacture
        {
            get
            {
                return _numeroFacture;
            }
            set
            {
                this.SetProperty(ref this._numeroFacture, value);
            }
        }

        /// <summary>
        /// Each related field is a pair: the label is filled only by BindToView for display, and
        /// only the id beside it is written back by BindToEntity. The same holds for Devise,
        /// ModeReglement and Client.
        /// </summary>
        private string _statutLibelle;
        public string StatutLibelle
        {
            get
            {
                return _statutLibelle;
            }
            set
            {
                this.SetProperty(ref this._statutLibelle, value);
            }
        }
        private string _statut;
        public string Statut
        {
            get
            {
                return _statut;
            }
            set
            {
                this.SetProperty(ref this._statut, value);
            }
        }

        /// <summary>
        /// An unset DateTime is year 1, which CheckMandatory treats as empty through its Year &lt;=
        /// 1901 test. The same applies to every date property here.
        /// </summary>
        private DateTime _dateFacture;
        public DateTime DateFacture
        {
            get
            {
                return _dateFacture;
            }
            set
            {
                this.SetProperty(ref this._dateFacture, value);
            }
        }

        private DateTime _dateEcheance;
        public DateTime DateEcheance
        {
            get
            {
                return _dateEcheance;
            }
            set
            {
                this.SetProperty(ref this._dateEcheance, value);
            }
        }

        private string _deviseLibelle;
        public string DeviseLibelle
        {
            get
            {
                return _deviseLibelle;
            }
            set
            {
                this.SetProperty(ref this._deviseLibelle, value);
            }
        }
        private string _devise;
        public string Devise
        {
            get
            {
                return _devise;
            }
            set
            {
                this.SetProperty(ref this._devise, value);
            }
        }

        /// <summary>
        /// When this amount is required, CheckMandatory rejects zero and negative values, so 0.00
        /// fails just as an unset value does.
        /// </summary>
        private decimal _montantHT;
        public decimal MontantHT
        {
            get
            {
                return _montantHT;
            }
            set
            {
                this.SetProperty(ref this._montantHT, value);
            }
        }

        private decimal _montantTTC;
        public decimal MontantTTC
        {
            get
            {
                return _montantTTC;
            }
            set
            {
                this.SetProperty(ref this._montantTTC, value);
            }
        }

        private string _note;
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                this.SetProperty(ref this._note, value);
            }
        }

        /// <summary>
        /// A bool always has a value, so CheckMandatory has no check for this field.
        /// </summary>
        private bool _avoir;
        public bool Avoir
        {
            get
            {
                return _avoir;
            }
            set
            {
                this.SetProperty(ref this._avoir, value);
            }
        }

        private string _modeReglementLibelle;
        public string ModeReglementLibelle
        {
            get
            {
                return _modeReglementLibelle;
            }
            set
            {
                this.SetProperty(ref this._modeReglementLibelle, value);
            }
        }
        private string _modeReglement;
        public string ModeReglement
        {
            get
            {
                return _modeReglement;
            }
            set
            {
                this.SetProperty(ref this._modeReglement, value);
            }
        }

        private string _clientLibelle;
        public string ClientLibelle
        {
            get
            {
                return _clientLibelle;
            }
            set
            {
                this.SetProperty(ref this._clientLibelle, value);
            }
        }
        private string _client;
        public string Client
        {
            get
            {
                return _client;
            }
            set
            {
                this.SetProperty(ref this._client, value);
            }
        }

        private string _refExterne;
        public string RefExterne
        {
            get
            {
                return _refExterne;
            }
            set
            {
                this.SetProperty(ref this._refExterne, value);
            }
        }

        /// <summary>
        /// This and DateDerniereSynchro are copied in both directions, so a value edited here is
        /// written back to Entity.
        /// </summary>
        private DateTime _dateTransfert;
        public DateTime DateTransfert
        {
            get
            {
                return _dateTransfert;
            }
            set
            {
                this.SetProperty(ref this._dateTransfert, value);
            }
        }

        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro
        {
            get
            {
                return _dateDerniereSynchro;
            }
            set
            {
                this.SetProperty(ref this._dateDerniereSynchro, value);
            }
        }

        private string _libelle;
        public string Libelle
        {
            get
            {
                return _libelle;
            }
            set
            {
                this.SetProperty(ref this._libelle, value);
            }
        }
        #endregion Attributes

        /// <summary>
        /// Only forwards to the base class and adds no behaviour of its own.
        /// </summary>
        public override Task Init(FactureVente dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Fills every property from Entity in one pass. Each assignment goes through SetProperty,
        /// so each one is seen as a property change.
        /// </summary>
        public override void BindToView()
        {
            if (Entity != null)
            {
                NumeroFacture = Entity.NumeroFacture;
                // If the related object is null, the label becomes an empty string instead of
                // null. The id on the next line is read separately from StatutId, so the two can
                // disagree.
                StatutLibelle = (Entity.Statut)?.Libelle??"";
                Statut = Entity.StatutId;
                DateFacture = Entity.DateFacture;
                DateEcheance = Entity.DateEcheance;
                DeviseLibelle = (Entity.Devise)?.Libelle??"";
                Devise = Entity.DeviseId;
                MontantHT = Entity.MontantHT;
                MontantTTC = Entity.MontantTTC;
                Note = Entity.Note;
                Avoir = Entity.Avoir;
                ModeReglementLibelle = (Entity.ModeReglement)?.Libelle??"";
                ModeReglement = Entity.ModeReglementId;
                ClientLibelle = (Entity.Client)?.Libelle??"";
                Client = Entity.ClientId;
                RefExterne = Entity.RefExterne;
                DateTransfert = Entity.DateTransfert;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Each label property is ignored here. A related object is rebuilt only from its id, so a
        /// label edited in the view model has no effect on Entity.
        /// </summary>
        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.NumeroFacture = NumeroFacture;
                // The related object comes from DomainObjectFactory, looked up by the id string
                // the view holds, and replaces whatever object Entity held before.
                Entity.Statut = DomainObjectFactory.GetObject<Statut>(Statut);
                Entity.DateFacture = DateFacture;
                Entity.DateEcheance = DateEcheance;
                Entity.Devise = DomainObjectFactory.GetObject<Devise>(Devise);
                Entity.MontantHT = MontantHT;
                Entity.MontantTTC = MontantTTC;
                Entity.Note = Note;
                Entity.Avoir = Avoir;
                // Payment mode and client are rebuilt as dao.CodeLibelle and dao.Etablissement,
                // while status and currency use the Statut and Devise types.
                Entity.ModeReglement = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglement);
                Entity.Client = DomainObjectFactory.GetObject<dao.Etablissement>(Client);
                Entity.RefExterne = RefExterne;
                Entity.DateTransfert = DateTransfert;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        
        /// <summary>
        /// Checks the fields in order and returns false at the first field marked Required that is
        /// empty. It returns true only if no required field fails. Strings are empty when null or
        /// "", and a string of spaces passes. Dates are empty when their year is 1901 or earlier.
        /// Amounts are empty when zero or less. Example: DateFacture is required and was never set,
        /// so its year is 1, 1 &lt;= 1901, and the result is false. A real date of 31 December 1901
        /// is rejected too.
        /// </summary>
        public bool CheckMandatory()
        {
            if (this.Personnalisation.NumeroFacture.Required && string.IsNullOrEmpty(NumeroFacture))
               return false;
            if (this.Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut))
               return false;
            if (this.Personnalisation.DateFacture.Required && this.DateFacture.Year<=1901)
               return false;
            if (this.Personnalisation.DateEcheance.Required && this.DateEcheance.Year<=1901)
               return false;
            if (this.Personnalisation.Devise.Required && string.IsNullOrEmpty(Devise))
               return false;
            // The checks on the two amounts are independent: a positive MontantTTC does not make
            // up for a zero MontantHT when both are required.
            if (this.Personnalisation.MontantHT.Required && this.MontantHT <= 0)
               return false;
            if (this.Personnalisation.MontantTTC.Required && this.MontantTTC <= 0)
               return false;
             // Note is tested like the other strings, so a required note filled only with spaces
             // is accepted.
             if (this.Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
               return false;
            if (this.Personnalisation.ModeReglement.Required && string.IsNullOrEmpty(ModeReglement))
               return false;
            if (this.Personnalisation.Client.Required && string.IsNullOrEmpty(Client))
               return false;
            if (this.Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne))
               return false;
            // The dates set by transfer and sync can be made mandatory. When one is marked
            // Required, an entity never transferred or synced fails here.
            if (this.Personnalisation.DateTransfert.Required && this.DateTransfert.Year<=1901)
               return false;
            if (this.Personnalisation.DateDerniereSynchro.Required && this.DateDerniereSynchro.Year<=1901)
               return false;
            // The else runs when Libelle passes, and every earlier check must also have passed to
            // reach it, so it returns true.
            if (this.Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
               return false;
            else return true;
        }
	}
}

/*
 * View model for an Inventaire entity that exposes its fields as change-notifying properties for a
 * view. BindToView copies the entity into these properties, and BindToEntity writes them back,
 * turning each stored id into a domain object through DomainObjectFactory. CheckMandatory tests
 * the edited values against the Required flags in Personnalisation. Both bind methods do nothing
 * while Entity is null.
 */
using System;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
    public class InventaireViewModel : EntityViewModel<Inventaire>
    {
		/// <summary>
		/// Holds the Required flags that CheckMandatory reads. Its backing field starts with a new
		/// instance, so it is only null if a caller assigns null.
		/// </summary>
		public PersonnalisationInventaire Personnalisation { 
			get { return _personnalisation; }
			set { SetProperty(ref _personnalisation, value); }
		}
				/// <summary>
				/// Each *Libelle property is a display label filled by BindToView. BindToEntity
				/// never writes it back; only the paired id property goes back to the entity.
				/// </summary>
				private string _imputationEtablissementLibelle;
		public string ImputationEtablissementLibelle { 
			get { return _imputationEtablissementLibelle; }
			set { SetProperty(ref _imputationEtablissementLibelle, value); }
		}
				private string _imputationEtablissement;
		public string ImputationEtablissement { 
			get { return _imputationEtablissement; }
			set { SetProperty(ref _imputationEtablissement, value); }
		}
				private string _statutLibelle;
		public string StatutLibelle { 
			get { return _statutLibelle; }
			set { SetProperty(ref _statutLibelle, value); }
		}
				private string _statut;
		public string Statut { 
			get { return _statut; }
			set { SetProperty(ref _statut, value); }
		}
				private string _sousStatutLibelle;
		public string SousStatutLibelle { 
			get { return _sousStatutLibelle; }
			set { SetProperty(ref _sousStatutLibelle, value); }
		}
				private string _sousStatut;
		public string SousStatut { 
			get { return _sousStatut; }
			set { SetProperty(ref _sousStatut, value); }
		}
				private string _description;
		public string Description { 
			get { return _description; }
			set { SetProperty(ref _description, value); }
		}
				private string _refExterne;
		public string RefExterne { 
			get { return _refExterne; }
			set { SetProperty(ref _refExterne, value); }
		}
				/// <summary>
				/// DateTime cannot be null, so an unset date keeps default(DateTime), which is year
				/// 1. CheckMandatory treats that value as empty.
				/// </summary>
				private DateTime _dateTransfert;
		public DateTime DateTransfert { 
			get { return _dateTransfert; }
			set { SetProperty(ref _dateTransfert, value); }
		}
				private string _magasinLibelle;
		public string MagasinLibelle { 
			get { return _magasinLibelle; }
			set { SetProperty(ref _magasinLibelle, value); }
		}
				private string _magasin;
		public string Magasin { 
			get { return _magasin; }
			set { SetProperty(ref _magasin, value); }
		}
				private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro { 
			get { return _dateDerniereSynchro; }
			set { SetProperty(ref _dateDerniereSynchro, value); }
		}
			private string _libelle;
		public string Libelle { 
			get { return _libelle; }
			set { SetProperty(ref _libelle, value); }
		}
		
        /// <summary>
        /// Adds no behaviour of its own and returns the base Init task unchanged.
        /// </summary>
        public override Task Init(Inventaire dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// A missing related object gives an empty label instead of null. Ids, Description,
        /// RefExterne and Libelle are copied as they are and may be null.
        /// </summary>
        public override void BindToView()
        {
			if (Entity != null)
			{
				ImputationEtablissementLibelle = Entity.ImputationEtablissement?.Libelle ?? "";
				ImputationEtablissement = Entity.ImputationEtablissementId;
				StatutLibelle = Entity.Statut?.Libelle ?? "";
				Statut = Entity.StatutId;
				SousStatutLibelle = Entity.SousStatut?.Libelle ?? "";
				SousStatut = Entity.SousStatutId;
				Description = Entity.Description;
				RefExterne = Entity.RefExterne;
				DateTransfert = Entity.DateTransfert;
				MagasinLibelle = Entity.Magasin?.Libelle ?? "";
				Magasin = Entity.MagasinId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
			
        }

        /// <summary>
        /// Each id is turned into an object with DomainObjectFactory.GetObject before it is
        /// assigned. The labels shown in the view come only from those objects and are refreshed on
        /// the next BindToView.
        /// </summary>
        public override void BindToEntity()
        {
			if (Entity != null)
			{
				Entity.ImputationEtablissement = DomainObjectFactory.GetObject<dao.Etablissement>(ImputationEtablissement);
				Entity.Statut = DomainObjectFactory.GetObject<Statut>(Statut);
				Entity.SousStatut = DomainObjectFactory.GetObject<SousStatut>(SousStatut);
				Entity.Description = Description;
				Entity.RefExterne = RefExterne;
				Entity.DateTransfert = DateTransfert;
				Entity.Magasin = DomainObjectFactory.GetObject<Magasin>(Magasin);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
			
        }

        /// <summary>
        /// Reads the view model properties, not Entity, so it reflects edits that BindToEntity has
        /// not yet applied. It returns false at the first required field found empty. A date counts
        /// as empty when its year is 1901 or earlier: default(DateTime), with year 1, fails, while
        /// 1902-01-01 passes.
        /// </summary>
        public bool CheckMandatory()
        {
			if (Personnalisation.ImputationEtablissement.Required && string.IsNullOrEmpty(ImputationEtablissement)) return false;
			if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut)) return false;
			if (Personnalisation.SousStatut.Required && string.IsNullOrEmpty(SousStatut)) return false;
			if (Personnalisation.Description.Required && string.IsNullOrEmpty(Description)) return false;
			if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne)) return false;
			if (Personnalisation.DateTransfert.Required && DateTransfert.Year <= 1901) return false;
			if (Personnalisation.Magasin.Required && string.IsNullOrEmpty(Magasin)) return false;
			if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
			if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
			return true;
        }
		
		/// <summary>
		/// Starting with an instance lets CheckMandatory read the flags before any Personnalisation
		/// is assigned.
		/// </summary>
		private PersonnalisationInventaire _personnalisation = new PersonnalisationInventaire();
    }
}

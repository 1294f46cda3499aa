/*
 * Holds an editable copy of one HistoriqueCompteurMesure record for the screen and checks it
 * against per-field requirements. BindToView copies the entity into the bindable properties and
 * turns each related object into a pair: its Libelle text and its Id string. BindToEntity writes
 * the properties back and rebuilds each related object from its Id through DomainObjectFactory.
 * CheckMandatory reads the Personnalisation settings and the current property values rather than
 * the entity, so it sees edits that have not yet been written back. Both bind methods do nothing
 * while Entity is null.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
	public class HistoriqueCompteurMesureViewModel : EntityViewModel<HistoriqueCompteurMesure>
	{
		/// <summary>
		/// Created up front so CheckMandatory can read its Required flags before any settings are
		/// assigned. Every check dereferences it, so it must never be set to null.
		/// </summary>
		private PersonnalisationHistoriqueCompteurMesure _personnalisation = new PersonnalisationHistoriqueCompteurMesure();
		public PersonnalisationHistoriqueCompteurMesure Personnalisation { get => _personnalisation;
			set => SetProperty(ref _personnalisation, value, null, nameof(Personnalisation)); }

		private bool _releveFait;
		/// <summary>
		/// Like the other bool properties, this one has no test in CheckMandatory, so its value can
		/// never make the check fail.
		/// </summary>
		public bool ReleveFait { get => _releveFait;
			set => SetProperty(ref _releveFait, value, null, nameof(ReleveFait)); }
		
		private bool _obligatoire;
		public bool Obligatoire { get => _obligatoire;
			set => SetProperty(ref _obligatoire, value, null, nameof(Obligatoire)); }
		
		/// <summary>
		/// Decimal fields count as filled only when they are above zero in CheckMandatory, so a
		/// reading of 0 or below fails when the field is required.
		/// </summary>
		private decimal _valeurLue;
		public decimal ValeurLue { get => _valeurLue;
			set => SetProperty(ref _valeurLue, value, null, nameof(ValeurLue)); }
		
		private decimal _valeurReelle;
		public decimal ValeurReelle { get => _valeurReelle;
			set => SetProperty(ref _valeurReelle, value, null, nameof(ValeurReelle)); }
		
		private int _numeroOrdre;
		public int NumeroOrdre { get => _numeroOrdre;
			set => SetProperty(ref _numeroOrdre, value, null, nameof(NumeroOrdre)); }
		
		private string _conformite;
		public string Conformite { get => _conformite;
			set => SetProperty(ref _conformite, value, null, nameof(Conformite)); }
		
		private int _conforme;
		public int Conforme { get => _conforme;
			set => SetProperty(ref _conforme, value, null, nameof(Conforme)); }
		
		/// <summary>
		/// DateTime fields start at DateTime.MinValue, which is year 1. CheckMandatory treats any
		/// year up to 1901 as not entered.
		/// </summary>
		private DateTime _dateHeure;
		public DateTime DateHeure { get => _dateHeure;
			set => SetProperty(ref _dateHeure, value, null, nameof(DateHeure)); }
		
		private string _consigneProchainReleve;
		public string ConsigneProchainReleve { get => _consigneProchainReleve;
			set => SetProperty(ref _consigneProchainReleve, value, null, nameof(ConsigneProchainReleve)); }
		
		private string _matriculeAppareil;
		public string MatriculeAppareil { get => _matriculeAppareil;
			set => SetProperty(ref _matriculeAppareil, value, null, nameof(MatriculeAppareil)); }
		
		private string _lieu;
		public string Lieu { get => _lieu;
			set => SetProperty(ref _lieu, value, null, nameof(Lieu)); }
		
		/// <summary>
		/// Each related record is held as two strings: a ...Libelle label for display and the Id.
		/// BindToEntity writes back only the Id, and CheckMandatory checks only the Id.
		/// </summary>
		private string _interventionLibelle;
		public string InterventionLibelle { get => _interventionLibelle;
			set => SetProperty(ref _interventionLibelle, value, null, nameof(InterventionLibelle)); }
		
		private string _intervention;
		public string Intervention { get => _intervention;
			set => SetProperty(ref _intervention, value, null, nameof(Intervention)); }
		
		private string _rapportLibelle;
		public string RapportLibelle { get => _rapportLibelle;
			set => SetProperty(ref _rapportLibelle, value, null, nameof(RapportLibelle)); }
		
		private string _rapport;
		public string Rapport { get => _rapport;
			set => SetProperty(ref _rapport, value, null, nameof(Rapport)); }
		
		private string _compteurMesureLibelle;
		public string CompteurMesureLibelle { get => _compteurMesureLibelle;
			set => SetProperty(ref _compteurMesureLibelle, value, null, nameof(CompteurMesureLibelle)); }
		
		private string _compteurMesure;
		public string CompteurMesure { get => _compteurMesure;
			set => SetProperty(ref _compteurMesure, value, null, nameof(CompteurMesure)); }
		
		private string _proprieteDescLibelle;
		public string ProprieteDescLibelle { get => _proprieteDescLibelle;
			set => SetProperty(ref _proprieteDescLibelle, value, null, nameof(ProprieteDescLibelle)); }
		
		private string _proprieteDesc;
		public string ProprieteDesc { get => _proprieteDesc;
			set => SetProperty(ref _proprieteDesc, value, null, nameof(ProprieteDesc)); }
		
		private string _natureReleveLibelle;
		public string NatureReleveLibelle { get => _natureReleveLibelle;
			set => SetProperty(ref _natureReleveLibelle, value, null, nameof(NatureReleveLibelle)); }
		
		private string _natureReleve;
		public string NatureReleve { get => _natureReleve;
			set => SetProperty(ref _natureReleve, value, null, nameof(NatureReleve)); }
		
		private string _anomalieReleveLibelle;
		public string AnomalieReleveLibelle { get => _anomalieReleveLibelle;
			set => SetProperty(ref _anomalieReleveLibelle, value, null, nameof(AnomalieReleveLibelle)); }
		
		private string _anomalieReleve;
		public string AnomalieReleve { get => _anomalieReleve;
			set => SetProperty(ref _anomalieReleve, value, null, nameof(AnomalieReleve)); }
		
		private string _elementParcLibelle;
		public string ElementParcLibelle { get => _elementParcLibelle;
			set => SetProperty(ref _elementParcLibelle, value, null, nameof(ElementParcLibelle)); }
		
		private string _elementParc;
		public string ElementParc { get => _elementParc;
			set => SetProperty(ref _elementParc, value, null, nameof(ElementParc)); }
		
		private string _valeurString;
		public string ValeurString { get => _valeurString;
			set => SetProperty(ref _valeurString, value, null, nameof(ValeurString)); }
		
		private string _valeurTexte;
		public string ValeurTexte { get => _valeurTexte;
			set => SetProperty(ref _valeurTexte, value, null, nameof(ValeurTexte)); }
		
		private int _valeurInt;
		public int ValeurInt { get => _valeurInt;
			set => SetProperty(ref _valeurInt, value, null, nameof(ValeurInt)); }
		
		private int _valeurEnum;
		public int ValeurEnum { get => _valeurEnum;
			set => SetProperty(ref _valeurEnum, value, null, nameof(ValeurEnum)); }
		
		private decimal _valeurDecimal;
		public decimal ValeurDecimal { get => _valeurDecimal;
			set => SetProperty(ref _valeurDecimal, value, null, nameof(ValeurDecimal)); }
		
		private bool _valeurBool;
		public bool ValeurBool { get => _valeurBool;
			set => SetProperty(ref _valeurBool, value, null, nameof(ValeurBool)); }
		
		private DateTime _valeurDate;
		public DateTime ValeurDate { get => _valeurDate;
			set => SetProperty(ref _valeurDate, value, null, nameof(ValeurDate)); }
		
		private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro;
			set => SetProperty(ref _dateDerniereSynchro, value, null, nameof(DateDerniereSynchro)); }
		
		private string _libelle;
		public string Libelle { get => _libelle;
			set => SetProperty(ref _libelle, value, null, nameof(Libelle)); }
	

		/// <summary>
		/// Adds nothing to the base initialisation and only gives this type its own entry point for
		/// a HistoriqueCompteurMesure.
		/// </summary>
		public override Task Init(HistoriqueCompteurMesure dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Copies every entity field into its property through the setters. For each related
		/// object, the label comes from the object's Libelle, while the Id comes from the entity's
		/// own ...Id field. When the navigation object is null but the ...Id field is set, the
		/// label shows empty and the Id is kept.
		/// </summary>
		public override void BindToView()
		{
			if(Entity != null)
			{
				ReleveFait = Entity.ReleveFait;
				Obligatoire = Entity.Obligatoire;
				ValeurLue = Entity.ValeurLue;
				ValeurReelle = Entity.ValeurReelle;
				NumeroOrdre = Entity.NumeroOrdre;
				Conformite = Entity.Conformite;
				Conforme = Entity.Conforme;
				DateHeure = Entity.DateHeure;
				ConsigneProchainReleve = Entity.ConsigneProchainReleve;
				MatriculeAppareil = Entity.MatriculeAppareil;
				Lieu = Entity.Lieu;
				// The ?. and ?? pair gives "" both for a null Intervention and for a null Libelle,
				// so the label property is never set to null.
				InterventionLibelle = Entity.Intervention?.Libelle ?? "";
				Intervention = Entity.InterventionId;
				RapportLibelle = Entity.Rapport?.Libelle ?? "";
				Rapport = Entity.RapportId;
				CompteurMesureLibelle = Entity.CompteurMesure?.Libelle ?? "";
				CompteurMesure = Entity.CompteurMesureId;
				ProprieteDescLibelle = Entity.ProprieteDesc?.Libelle ?? "";
				ProprieteDesc = Entity.ProprieteDescId;
				NatureReleveLibelle = Entity.NatureReleve?.Libelle ?? "";
				NatureReleve = Entity.NatureReleveId;
				AnomalieReleveLibelle = Entity.AnomalieReleve?.Libelle ?? "";
				AnomalieReleve = Entity.AnomalieReleveId;
				ElementParcLibelle = Entity.ElementParc?.Libelle ?? "";
				ElementParc = Entity.ElementParcId;
				ValeurString = Entity.ValeurString;
				ValeurTexte = Entity.ValeurTexte;
				ValeurInt = Entity.ValeurInt;
				ValeurEnum = Entity.ValeurEnum;
				ValeurDecimal = Entity.ValeurDecimal;
				ValeurBool = Entity.ValeurBool;
				ValeurDate = Entity.ValeurDate;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
			 
					}

		/// <summary>
		/// Writes the properties back onto Entity in the same field order as BindToView. Plain
		/// values are assigned directly. Each related object is replaced by whatever
		/// DomainObjectFactory.GetObject returns for the held Id, so changing an Id property before
		/// this call changes which related record the entity points to. The Libelle label
		/// properties are not written back.
		/// </summary>
		public override void BindToEntity()
		{
			if(Entity != null)
			{
				Entity.ReleveFait = ReleveFait;
				Entity.Obligatoire = Obligatoire;
				Entity.ValeurLue = ValeurLue;
				Entity.ValeurReelle = ValeurReelle;
				Entity.NumeroOrdre = NumeroOrdre;
				Entity.Conformite = Conformite;
				Entity.Conforme = Conforme;
				Entity.DateHeure = DateHeure;
				Entity.ConsigneProchainReleve = ConsigneProchainReleve;
				Entity.MatriculeAppareil = MatriculeAppareil;
				Entity.Lieu = Lieu;
				Entity.Intervention = DomainObjectFactory.GetObject<dao.Intervention>(Intervention);
				// Rapport is rebuilt as a RapportReleve, a type whose name differs from the
				// property's.
				Entity.Rapport = DomainObjectFactory.GetObject<RapportReleve>(Rapport);
				Entity.CompteurMesure = DomainObjectFactory.GetObject<dao.CompteurMesure>(CompteurMesure);
				Entity.ProprieteDesc = DomainObjectFactory.GetObject<ProprieteDesc>(ProprieteDesc);
				Entity.NatureReleve = DomainObjectFactory.GetObject<NatureReleve>(NatureReleve);
				Entity.AnomalieReleve = DomainObjectFactory.GetObject<AnomalieReleve>(AnomalieReleve);
				Entity.ElementParc = DomainObjectFactory.GetObject<ElementParc>(ElementParc);
				Entity.ValeurString = ValeurString;
				Entity.ValeurTexte = ValeurTexte;
				Entity.ValeurInt = ValeurInt;
				Entity.ValeurEnum = ValeurEnum;
				Entity.ValeurDecimal = ValeurDecimal;
				Entity.ValeurBool = ValeurBool;
				Entity.ValeurDate = ValeurDate;
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
			 
					}
		
		 /// <summary>
		 /// Walks the fields in declaration order and returns false at the first one that
		 /// Personnalisation marks Required but that holds no value; true means every required
		 /// field passed. What counts as empty depends on the type: null or "" for strings
		 /// (whitespace passes), zero or below for numbers, and a year of 1901 or earlier for
		 /// dates. Example: with ValeurLue required and set to 0, the first test returns false
		 /// without looking further.
		 /// </summary>
		 public bool CheckMandatory()
		 {
				if (Personnalisation.ValeurLue.Required && ValeurLue <= 0) return false;
				if (Personnalisation.ValeurReelle.Required && ValeurReelle <= 0) return false;
				// Int fields use !(x > 0), which rejects the same values as x <= 0: zero and
				// negatives.
				if (Personnalisation.NumeroOrdre.Required && !(NumeroOrdre > 0)) return false;
				if (Personnalisation.Conformite.Required && string.IsNullOrEmpty(Conformite)) return false;
				if (Personnalisation.Conforme.Required && !(Conforme > 0)) return false;
				// Year > 1901 rejects the default DateTime (year 1) and any time in 1901 or
				// earlier; any time in 1902 passes.
				if (Personnalisation.DateHeure.Required && !(DateHeure.Year > 1901)) return false;
				if (Personnalisation.ConsigneProchainReleve.Required && string.IsNullOrEmpty(ConsigneProchainReleve)) return false;
				if (Personnalisation.MatriculeAppareil.Required && string.IsNullOrEmpty(MatriculeAppareil)) return false;
				if (Personnalisation.Lieu.Required && string.IsNullOrEmpty(Lieu)) return false;
				// Related records are judged by their Id string only; the matching label is never
				// checked.
				if (Personnalisation.Intervention.Required && string.IsNullOrEmpty(Intervention)) return false;
				if (Personnalisation.Rapport.Required && string.IsNullOrEmpty(Rapport)) return false;
				if (Personnalisation.CompteurMesure.Required && string.IsNullOrEmpty(CompteurMesure)) return false;
				if (Personnalisation.ProprieteDesc.Required && string.IsNullOrEmpty(ProprieteDesc)) return false;
				if (Personnalisation.NatureReleve.Required && string.IsNullOrEmpty(NatureReleve)) return false;
				if (Personnalisation.AnomalieReleve.Required && string.IsNullOrEmpty(AnomalieReleve)) return false;
				if (Personnalisation.ElementParc.Required && string.IsNullOrEmpty(ElementParc)) return false;
				if (Personnalisation.ValeurString.Required && string.IsNullOrEmpty(ValeurString)) return false;
				if (Personnalisation.ValeurTexte.Required && string.IsNullOrEmpty(ValeurTexte)) return false;
				if (Personnalisation.ValeurInt.Required && !(ValeurInt > 0)) return false;
				if (Personnalisation.ValeurEnum.Required && !(ValeurEnum > 0)) return false;
				if (Personnalisation.ValeurDecimal.Required && ValeurDecimal <= 0) return false;
				if (Personnalisation.ValeurDate.Required && !(ValeurDate.Year > 1901)) return false;
				if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901)) return false;
				if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
				return true;
		}
 
	}
}

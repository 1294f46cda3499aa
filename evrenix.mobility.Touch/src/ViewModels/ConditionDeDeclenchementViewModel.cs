/*
 * Holds an editable copy of one ConditionDeDeclenchement entity as bindable properties and
 * validates that copy. BindToView copies the entity's scalar fields, weekday and month flags,
 * reference ids and their labels into the properties. After editing, BindToEntity writes the
 * properties back and turns each reference id into an object through DomainObjectFactory.
 * CheckMandatory checks the properties against the Required flags in Personnalisation. Both bind
 * methods do nothing while Entity is null, so they must run after the entity has been assigned,
 * and edits reach the entity only when BindToEntity is called.
 */
#region Using directives

using dao;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

#endregion

namespace evrenix.mobility.Touch.ViewModels
{
    public class ConditionDeDeclenchementViewModel : EntityViewModel<ConditionDeDeclenchement>
    {
		/// <summary>
		/// Created up front because CheckMandatory dereferences Personnalisation without a null
		/// check; assigning null here would make CheckMandatory throw NullReferenceException.
		/// </summary>
		private PersonnalisationConditionDeDeclenchement _personnalisation = new PersonnalisationConditionDeDeclenchement();
		public PersonnalisationConditionDeDeclenchement Personnalisation
		{
			get { return _personnalisation; }
			set
			{
				// Every setter in this class goes through the base SetProperty instead of
				// assigning the field directly, so the same pattern must be kept for any property
				// added.
				SetProperty(ref _personnalisation, value);
			}
		}
		private bool _baseEnCombientieme;
		public bool BaseEnCombientieme
		{
			get { return _baseEnCombientieme; }
			set
			{
				SetProperty(ref _baseEnCombientieme, value);
			}
		}
		private bool _baseEnSemaine;
		public bool BaseEnSemaine
		{
			get { return _baseEnSemaine; }
			set
			{
				SetProperty(ref _baseEnSemaine, value);
			}
		}
		/// <summary>
		/// CheckMandatory treats zero or a negative value as missing when this bound is required,
		/// so 0 and -5 both fail.
		/// </summary>
		private decimal _borneMax;
		public decimal BorneMax
		{
			get { return _borneMax; }
			set
			{
				SetProperty(ref _borneMax, value);
			}
		}
		private decimal _borneMin;
		public decimal BorneMin
		{
			get { return _borneMin; }
			set
			{
				SetProperty(ref _borneMin, value);
			}
		}
		private bool _declenchementSurOff;
		public bool DeclenchementSurOff
		{
			get { return _declenchementSurOff; }
			set
			{
				SetProperty(ref _declenchementSurOff, value);
			}
		}
		private bool _frequenceMini;
		public bool FrequenceMini
		{
			get { return _frequenceMini; }
			set
			{
				SetProperty(ref _frequenceMini, value);
			}
		}
		/// <summary>
		/// The default of 0 counts as unset: when required, CheckMandatory accepts only values of 1
		/// or more.
		/// </summary>
		private int _jourDuMois;
		public int JourDuMois
		{
			get { return _jourDuMois; }
			set
			{
				SetProperty(ref _jourDuMois, value);
			}
		}
		private int _periodiciteCalendaire;
		public int PeriodiciteCalendaire
		{
			get { return _periodiciteCalendaire; }
			set
			{
				SetProperty(ref _periodiciteCalendaire, value);
			}
		}
		private int _periodiciteCompteur;
		public int PeriodiciteCompteur
		{
			get { return _periodiciteCompteur; }
			set
			{
				SetProperty(ref _periodiciteCompteur, value);
			}
		}
		/// <summary>
		/// The seven weekday flags and the twelve month flags below map one-to-one onto entity
		/// booleans of the same name in both bind methods; CheckMandatory never checks them because
		/// a bool always holds a value.
		/// </summary>
		private bool _dimanche;
		public bool Dimanche
		{
			get { return _dimanche; }
			set
			{
				SetProperty(ref _dimanche, value);
			}
		}
		private bool _lundi;
		public bool Lundi
		{
			get { return _lundi; }
			set
			{
				SetProperty(ref _lundi, value);
			}
		}
		private bool _mardi;
		public bool Mardi
		{
			get { return _mardi; }
			set
			{
				SetProperty(ref _mardi, value);
			}
		}
		private bool _mercredi;
		public bool Mercredi
		{
			get { return _mercredi; }
			set
			{
				SetProperty(ref _mercredi, value);
			}
		}
		private bool _jeudi;
		public bool Jeudi
		{
			get { return _jeudi; }
			set
			{
				SetProperty(ref _jeudi, value);
			}
		}
		private bool _vendredi;
		public bool Vendredi
		{
			get { return _vendredi; }
			set
			{
				SetProperty(ref _vendredi, value);
			}
		}
		private bool _samedi;
		public bool Samedi
		{
			get { return _samedi; }
			set
			{
				SetProperty(ref _samedi, value);
			}
		}
		private bool _janvier;
		public bool Janvier
		{
			get { return _janvier; }
			set
			{
				SetProperty(ref _janvier, value);
			}
		}
		private bool _fevrier;
		public bool Fevrier
		{
			get { return _fevrier; }
			set
			{
				SetProperty(ref _fevrier, value);
			}
		}
		private bool _mars;
		public bool Mars
		{
			get { return _mars; }
			set
			{
				SetProperty(ref _mars, value);
			}
		}
		private bool _avril;
		public bool Avril
		{
			get { return _avril; }
			set
			{
				SetProperty(ref _avril, value);
			}
		}
		private bool _mai;
		public bool Mai
		{
			get { return _mai; }
			set
			{
				SetProperty(ref _mai, value);
			}
		}
		private bool _juin;
		public bool Juin
		{
			get { return _juin; }
			set
			{
				SetProperty(ref _juin, value);
			}
		}
		private bool _juillet;
		public bool Juillet
		{
			get { return _juillet; }
			set
			{
				SetProperty(ref _juillet, value);
			}
		}
		private bool _aout;
		public bool Aout
		{
			get { return _aout; }
			set
			{
				SetProperty(ref _aout, value);
			}
		}
		private bool _septembre;
		public bool Septembre
		{
			get { return _septembre; }
			set
			{
				SetProperty(ref _septembre, value);
			}
		}
		private bool _octobre;
		public bool Octobre
		{
			get { return _octobre; }
			set
			{
				SetProperty(ref _octobre, value);
			}
		}
		private bool _novembre;
		public bool Novembre
		{
			get { return _novembre; }
			set
			{
				SetProperty(ref _novembre, value);
			}
		}
		private bool _decembre;
		public bool Decembre
		{
			get { return _decembre; }
			set
			{
				SetProperty(ref _decembre, value);
			}
		}
		/// <summary>
		/// Each reference comes as a pair: the Libelle property is display text read from the
		/// related object, and the other property holds its id. Only the id is written back by
		/// BindToEntity, so changing a label alone does not change the entity.
		/// </summary>
		private string _cibleLibelle;
		public string CibleLibelle
		{
			get { return _cibleLibelle; }
			set
			{
				SetProperty(ref _cibleLibelle, value);
			}
		}
		private string _cible;
		public string Cible
		{
			get { return _cible; }
			set
			{
				SetProperty(ref _cible, value);
			}
		}
		private string _combientiemeLibelle;
		public string CombientiemeLibelle
		{
			get { return _combientiemeLibelle; }
			set
			{
				SetProperty(ref _combientiemeLibelle, value);
			}
		}
		/// <summary>
		/// Combientieme, JourDeSemaine, Mois, TypeConditionDeclenchement and UniteCalendaire are
		/// all resolved as dao.CodeLibelle in BindToEntity, so each id must name a CodeLibelle
		/// object.
		/// </summary>
		private string _combientieme;
		public string Combientieme
		{
			get { return _combientieme; }
			set
			{
				SetProperty(ref _combientieme, value);
			}
		}
		private string _compteurMesureLibelle;
		public string CompteurMesureLibelle
		{
			get { return _compteurMesureLibelle; }
			set
			{
				SetProperty(ref _compteurMesureLibelle, value);
			}
		}
		private string _compteurMesure;
		public string CompteurMesure
		{
			get { return _compteurMesure; }
			set
			{
				SetProperty(ref _compteurMesure, value);
			}
		}
		private string _conditionModeleLibelle;
		public string ConditionModeleLibelle
		{
			get { return _conditionModeleLibelle; }
			set
			{
				SetProperty(ref _conditionModeleLibelle, value);
			}
		}
		private string _conditionModele;
		public string ConditionModele
		{
			get { return _conditionModele; }
			set
			{
				SetProperty(ref _conditionModele, value);
			}
		}
		private string _jourDeSemaineLibelle;
		public string JourDeSemaineLibelle
		{
			get { return _jourDeSemaineLibelle; }
			set
			{
				SetProperty(ref _jourDeSemaineLibelle, value);
			}
		}
		private string _jourDeSemaine;
		public string JourDeSemaine
		{
			get { return _jourDeSemaine; }
			set
			{
				SetProperty(ref _jourDeSemaine, value);
			}
		}
		private string _moisLibelle;
		public string MoisLibelle
		{
			get { return _moisLibelle; }
			set
			{
				SetProperty(ref _moisLibelle, value);
			}
		}
		private string _mois;
		public string Mois
		{
			get { return _mois; }
			set
			{
				SetProperty(ref _mois, value);
			}
		}
		private string _typeConditionDeclenchementLibelle;
		public string TypeConditionDeclenchementLibelle
		{
			get { return _typeConditionDeclenchementLibelle; }
			set
			{
				SetProperty(ref _typeConditionDeclenchementLibelle, value);
			}
		}
		private string _typeConditionDeclenchement;
		public string TypeConditionDeclenchement
		{
			get { return _typeConditionDeclenchement; }
			set
			{
				SetProperty(ref _typeConditionDeclenchement, value);
			}
		}
		private string _uniteCalendaireLibelle;
		public string UniteCalendaireLibelle
		{
			get { return _uniteCalendaireLibelle; }
			set
			{
				SetProperty(ref _uniteCalendaireLibelle, value);
			}
		}
		private string _uniteCalendaire;
		public string UniteCalendaire
		{
			get { return _uniteCalendaire; }
			set
			{
				SetProperty(ref _uniteCalendaire, value);
			}
		}
		/// <summary>
		/// CheckMandatory counts any date in year 1901 or earlier as unset, which covers
		/// default(DateTime) in year 1.
		/// </summary>
		private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro
		{
			get { return _dateDerniereSynchro; }
			set
			{
				SetProperty(ref _dateDerniereSynchro, value);
			}
		}
		private string _libelle;
		public string Libelle
		{
			get { return _libelle; }
			set
			{
				SetProperty(ref _libelle, value);
			}
		}
		/// <summary>
		/// Adds nothing to the base Init and only passes the entity through.
		/// </summary>
		public override Task Init(ConditionDeDeclenchement dao)
		{
			return base.Init(dao);
		}

		public override void BindToView()
		{
			// With no entity nothing is copied, and every property keeps whatever value it held
			// before.
			if (Entity != null)
			{
				BaseEnCombientieme = this.Entity.BaseEnCombientieme;
				BaseEnSemaine = this.Entity.BaseEnSemaine;
				BorneMax = this.Entity.BorneMax;
				BorneMin = this.Entity.BorneMin;
				DeclenchementSurOff = this.Entity.DeclenchementSurOff;
				FrequenceMini = this.Entity.FrequenceMini;
				JourDuMois = this.Entity.JourDuMois;
				PeriodiciteCalendaire = this.Entity.PeriodiciteCalendaire;
				PeriodiciteCompteur = this.Entity.PeriodiciteCompteur;
				Dimanche = this.Entity.Dimanche;
				Lundi = this.Entity.Lundi;
				Mardi = this.Entity.Mardi;
				Mercredi = this.Entity.Mercredi;
				Jeudi = this.Entity.Jeudi;
				Vendredi = this.Entity.Vendredi;
				Samedi = this.Entity.Samedi;
				Janvier = this.Entity.Janvier;
				Fevrier = this.Entity.Fevrier;
				Mars = this.Entity.Mars;
				Avril = this.Entity.Avril;
				Mai = this.Entity.Mai;
				Juin = this.Entity.Juin;
				Juillet = this.Entity.Juillet;
				Aout = this.Entity.Aout;
				Septembre = this.Entity.Septembre;
				Octobre = this.Entity.Octobre;
				Novembre = this.Entity.Novembre;
				Decembre = this.Entity.Decembre;
				// The null-conditional plus ?? "" yields an empty label when the related object is
				// missing, so the view receives "" rather than null; the id on the next line is
				// copied as is and may still be null.
				CibleLibelle = this.Entity.Cible?.Libelle??"";
				Cible = this.Entity.CibleId;
				CombientiemeLibelle = this.Entity.Combientieme?.Libelle??"";
				Combientieme = this.Entity.CombientiemeId;
				CompteurMesureLibelle = this.Entity.CompteurMesure?.Libelle??"";
				this.CompteurMesure = this.Entity.CompteurMesureId;
				ConditionModeleLibelle = this.Entity.ConditionModele?.Libelle??"";
				ConditionModele = this.Entity.ConditionModeleId;
				JourDeSemaineLibelle = this.Entity.JourDeSemaine?.Libelle??"";
				JourDeSemaine = this.Entity.JourDeSemaineId;
				MoisLibelle = this.Entity.Mois?.Libelle??"";
				Mois = this.Entity.MoisId;
				TypeConditionDeclenchementLibelle = this.Entity.TypeConditionDeclenchement?.Libelle??"";
				TypeConditionDeclenchement = this.Entity.TypeConditionDeclenchementId;
				UniteCalendaireLibelle = this.Entity.UniteCalendaire?.Libelle??"";
				UniteCalendaire = this.Entity.UniteCalendaireId;
				// Scalar values are copied straight across with no conversion or range check, so
				// whatever the entity holds, including out-of-range numbers, reaches the view
				// unchanged.
				DateDerniereSynchro = this.Entity.DateDerniereSynchro;
				Libelle = this.Entity.Libelle;
			}
		}

		public override void BindToEntity()
		{
			// Without an entity the edits are dropped silently; no exception tells the caller that
			// nothing was saved.
			if (Entity != null)
			{
				this.Entity.BaseEnCombientieme = BaseEnCombientieme;
				this.Entity.BaseEnSemaine = BaseEnSemaine;
				this.Entity.BorneMax = BorneMax;
				this.Entity.BorneMin = BorneMin;
				this.Entity.DeclenchementSurOff = DeclenchementSurOff;
				this.Entity.FrequenceMini = FrequenceMini;
				this.Entity.JourDuMois = JourDuMois;
				this.Entity.PeriodiciteCalendaire = PeriodiciteCalendaire;
				this.Entity.PeriodiciteCompteur = PeriodiciteCompteur;
				this.Entity.Dimanche = Dimanche;
				this.Entity.Lundi = Lundi;
				this.Entity.Mardi = Mardi;
				this.Entity.Mercredi = Mercredi;
				this.Entity.Jeudi = Jeudi;
				this.Entity.Vendredi = Vendredi;
				this.Entity.Samedi = Samedi;
				this.Entity.Janvier = Janvier;
				this.Entity.Fevrier = Fevrier;
				this.Entity.Mars = Mars;
				this.Entity.Avril = Avril;
				this.Entity.Mai = Mai;
				this.Entity.Juin = Juin;
				this.Entity.Juillet = Juillet;
				this.Entity.Aout = Aout;
				this.Entity.Septembre = Septembre;
				this.Entity.Octobre = Octobre;
				this.Entity.Novembre = Novembre;
				this.Entity.Decembre = Decembre;
				// The related objects are rebuilt from the stored ids rather than kept from
				// BindToView. So if only an id was edited, the entity ends up pointing at the
				// object that id names. The object holds whatever DomainObjectFactory returns for
				// that id.
				this.Entity.Cible = dao.DomainObjectFactory.GetObject<dao.OperationMaintenance>(Cible);
				this.Entity.Combientieme = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(Combientieme);
				this.Entity.CompteurMesure = dao.DomainObjectFactory.GetObject<dao.CompteurMesure>(CompteurMesure);
				// The template condition is resolved as another ConditionDeDeclenchement, so this
				// entity can refer to an object of its own type.
				this.Entity.ConditionModele = dao.DomainObjectFactory.GetObject<ConditionDeDeclenchement>(ConditionModele);
				this.Entity.JourDeSemaine = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(JourDeSemaine);
				this.Entity.Mois = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(Mois);
				this.Entity.TypeConditionDeclenchement = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeConditionDeclenchement);
				this.Entity.UniteCalendaire = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(UniteCalendaire);
				// The date and the label are plain values and are written back without any lookup.
				this.Entity.DateDerniereSynchro = DateDerniereSynchro;
				this.Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Returns true only when every field that Personnalisation marks as required holds a
		/// usable value, and stops at the first failure. For example, with BorneMax required and
		/// BorneMax = 0 it returns false at once, whatever the other fields contain. Fields that
		/// are not required are never looked at, so a negative BorneMin passes when its Required
		/// flag is off.
		/// </summary>
		public bool CheckMandatory()
		{
			if (Personnalisation.BorneMax.Required && BorneMax <= 0)
				return false;
			if (Personnalisation.BorneMin.Required && BorneMin <= 0)
				return false;
			// !(x > 0) rejects the same values as x <= 0: an int of 0 or below fails when the
			// field is required.
			if (Personnalisation.JourDuMois.Required && !(JourDuMois > 0))
				return false;
			if (Personnalisation.PeriodiciteCalendaire.Required && !(PeriodiciteCalendaire > 0))
				return false;
			if (Personnalisation.PeriodiciteCompteur.Required && !(PeriodiciteCompteur > 0))
				return false;
			// IsNullOrEmpty rejects only null and "", so an id made of spaces counts as filled in;
			// each required id check below works the same way.
			if (Personnalisation.Cible.Required && (string.IsNullOrEmpty(Cible)))
				return false;
			if (Personnalisation.Combientieme.Required && (string.IsNullOrEmpty(Combientieme)))
				return false;
			if (Personnalisation.CompteurMesure.Required && (string.IsNullOrEmpty(CompteurMesure)))
				return false;
			if (Personnalisation.ConditionModele.Required && (string.IsNullOrEmpty(ConditionModele)))
				return false;
			if (Personnalisation.JourDeSemaine.Required && (string.IsNullOrEmpty(JourDeSemaine)))
				return false;
			if (Personnalisation.Mois.Required && (string.IsNullOrEmpty(Mois)))
				return false;
			if (Personnalisation.TypeConditionDeclenchement.Required && (string.IsNullOrEmpty(TypeConditionDeclenchement)))
				return false;
			if (Personnalisation.UniteCalendaire.Required && (string.IsNullOrEmpty(UniteCalendaire)))
				return false;
			// A date in 1902 or later passes. 1901-12-31 fails because the check looks only at the
			// year.
			if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
				return false;
			if (Personnalisation.Libelle.Required && (string.IsNullOrEmpty(Libelle)))
				return false;
			// Reached when no required field is missing, including when no field is marked as
			// required at all.
			return true;
		}
    }
}

/*
 * Holds one reading record for either a measurement counter or a described property, with typed
 * value slots, references to related domain objects that are resolved on demand, and the display,
 * ordering and save hooks built on them. Scalar properties route writes through SetValue, while
 * each reference keeps both an id field and an object field: Load fills only the ids, and each
 * getter fetches its object from DomainObjectFactory when it is first read. Display members pick
 * their source in a fixed order, CompteurMesure first and ProprieteDesc second, and return an
 * empty string when neither resolves. For saving, BeforeSave can persist a new Rapport first and
 * stops on failure, and PrepareState appends one save operation to the modification state.
 */
using evrenix.mobility.Engine.Cultures;
using core;
using data;
using Newtonsoft.Json;
using System;
using tools;
using static data.Referentiel;

namespace dao
{
	public class HistoriqueCompteurMesure : DomainObject
	{
        /// <summary>
        /// Three compliance states with explicit values 1, 0 and -1; nothing in this class converts
        /// the int Conforme property to or from this enum.
        /// </summary>
        public enum EConformite
        {
            Conforme = 1,
            NonSaisie = 0,
            NonConforme = -1,
        }

        private bool _releveFait;
		private bool _obligatoire;
        /// <summary>
        /// Nullable, so it can hold a third state besides true and false; no display member in this
        /// class reads it.
        /// </summary>
        private bool? _valeurVide;
        private decimal _valeurLue;
        private decimal _valeurReelle;
        private int _numeroOrdre;
        /// <summary>
        /// Compliance is kept twice, as a string and as an int, and Load fills each from its own
        /// model field without deriving one from the other.
        /// </summary>
        private string _conformite;
        private int _conforme;
        private DateTime _dateHeure;
        private string _consigneProchainReleve;
        private string _matriculeAppareil;
		private string _lieu;
		/// <summary>
		/// Each reference is held as an id plus a cached object: the id is what Load fills, and the
		/// object is filled by the getter on first access.
		/// </summary>
		private string _interventionId;
		private Intervention _intervention;
		private string _rapportId;
		private RapportReleve _rapport;
		private string _compteurMesureId;
		private CompteurMesure _compteurMesure;
		private string _proprieteDescId;
		private ProprieteDesc _proprieteDesc;
		private string _natureReleveId;
		private NatureReleve _natureReleve;
		private string _anomalieReleveId;
		private AnomalieReleve _anomalieReleve;
		private string _elementParcId;
		private ElementParc _elementParc;
		/// <summary>
		/// Typed value slots for property readings; ValeurInfos reads the one that matches
		/// ProprieteDesc.TypePropriete.Code, and counter readings use ValeurLue instead.
		/// </summary>
		private string _valeurString;
		private string _valeurTexte;
		private int _valeurInt;
		private int _valeurEnum;
		private decimal _valeurDecimal;
		private bool _valeurBool;
		private DateTime _valeurDate;

		/// <summary>
		/// The two values that Statut returns, chosen only from ReleveFait.
		/// </summary>
		public const string STATUT_RELEVEFAIT = "RELEVEFAIT";
		public const string STATUT_RELEVENONFAIT = "RELEVENONFAIT";

		/// <summary>
		/// Chains to the id constructor with an empty id.
		/// </summary>
		public HistoriqueCompteurMesure()
			: this("")
		{
		}
		public HistoriqueCompteurMesure(string id)
			: base(id)
		{
		}
		public HistoriqueCompteurMesure(ModelBase model)
			: base(model)
		{
		}

		#region HistoriqueCompteurMesure attributes

		public bool ReleveFait { get => _releveFait; set => SetValue(ref _releveFait, value, "ReleveFait"); }
		public bool Obligatoire { get => _obligatoire; set => SetValue(ref _obligatoire, value, "Obligatoire"); }
		public bool? ValeurVide { get => _valeurVide; set => SetValue(ref _valeurVide, value, "ValeurVide"); }
		public decimal ValeurLue { get => _valeurLue; set => SetValue(ref _valeurLue, value, "ValeurLue"); }
		public decimal ValeurReelle { get => _valeurReelle; set => SetValue(ref _valeurReelle, value, "ValeurReelle"); }
		public int NumeroOrdre { get => _numeroOrdre; set => SetValue(ref _numeroOrdre, value, "NumeroOrdre"); }
		public string Conformite { get => _conformite; set => SetValue(ref _conformite, value, "Conformite"); }
		public int Conforme { get => _conforme; set => SetValue(ref _conforme, value, "Conforme"); }
		public DateTime DateHeure { get => _dateHeure; set => SetValue(ref _dateHeure, value, "DateHeure"); }
		public string ConsigneProchainReleve { get => _consigneProchainReleve; set => SetValue(ref _consigneProchainReleve, value, "ConsigneProchainReleve"); }
		public string MatriculeAppareil { get => _matriculeAppareil; set => SetValue(ref _matriculeAppareil, value, "MatriculeAppareil"); }
		public string Lieu { get => _lieu; set => SetValue(ref _lieu, value, "Lieu"); }

		/// <summary>
		/// Read-only; it changes only through the Intervention setter or Load.
		/// </summary>
		public string InterventionId { get => _interventionId; }
		/// <summary>
		/// The getter returns null while no id is set, and because it only caches a non-null
		/// result, a failed lookup is tried again on the next read.
		/// </summary>
		public Intervention Intervention
		{
			get
			{
				if (_intervention == null && _interventionId != null)
				{
					_intervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionId);
				}
				return _intervention;
			}
			set
			{
				// The comparison goes through the getter, so it can trigger a lookup of the
				// current object before deciding whether anything changed; assigning the same
				// instance does nothing.
				if (value != Intervention)
				{
					if (value != null)
					{
						// The id field, its ModifiedProperty entry and an id change notification
						// are all written before SetValue stores the object, so the id and the
						// object stay paired. The Rapport, CompteurMesure, ProprieteDesc,
						// NatureReleve, AnomalieReleve and ElementParc properties below follow the
						// same pattern.
						this._interventionId = value.GetUniqueId();
						this.ModifiedProperty["InterventionId"] = value.GetUniqueId();
						base.OnPropertyChange("InterventionId", value.GetUniqueId());
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
                    else
                    {
						// Clearing sets the id and its ModifiedProperty entry to null; the
						// notification here is raised under the INTERVENTION key rather than the
						// id name.
						this._interventionId = null;
						this.ModifiedProperty["InterventionId"] = null;
						base.OnPropertyChange(INTERVENTION, null);
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
				}
			}
		}

		public string RapportId { get => _rapportId; }
		public RapportReleve Rapport
		{
			get
			{
				if (_rapport == null && _rapportId != null)
				{
					_rapport = (RapportReleve)DomainObjectFactory.GetObject(RAPPORTRELEVE, _rapportId);
				}
				return _rapport;
			}
			set
			{
				if (value != Rapport)
				{
					if (value != null)
					{
						this._rapportId = value.GetUniqueId();
						this.ModifiedProperty["RapportId"] = value.GetUniqueId();
						base.OnPropertyChange("RapportId", value.GetUniqueId());
                        SetValue(ref _rapport, value, "Rapport");
                    }
                    else
                    {
						this._rapportId = null;
						this.ModifiedProperty["RapportId"] = null;
						// Unlike the other references, Rapport notifies and stores under the
						// literal "Rapport" instead of a Referentiel constant.
						base.OnPropertyChange("Rapport", null);
                        SetValue(ref _rapport, value, "Rapport");
                    }
				}
			}
		}

		public string CompteurMesureId { get => _compteurMesureId; }
		public CompteurMesure CompteurMesure
		{
			get
			{
				if (_compteurMesure == null && _compteurMesureId != null)
				{
					_compteurMesure = (CompteurMesure)DomainObjectFactory.GetObject(COMPTEURMESURE, _compteurMesureId);
				}
				return _compteurMesure;
			}
			set
			{
				if (value != CompteurMesure)
				{
					if (value != null)
					{
						this._compteurMesureId = value.GetUniqueId();
						this.ModifiedProperty["CompteurMesureId"] = value.GetUniqueId();
						base.OnPropertyChange("CompteurMesureId", value.GetUniqueId());
                        SetValue(ref _compteurMesure, value, COMPTEURMESURE);
                    }
                    else
                    {
						this._compteurMesureId = null;
						this.ModifiedProperty["CompteurMesureId"] = null;
						base.OnPropertyChange(COMPTEURMESURE, null);
                        SetValue(ref _compteurMesure, value, COMPTEURMESURE);
                    }
				}
			}
		}

		public string ProprieteDescId { get => _proprieteDescId; }
		public ProprieteDesc ProprieteDesc
		{
			get
			{
				if (_proprieteDesc == null && _proprieteDescId != null)
				{
					_proprieteDesc = (ProprieteDesc)DomainObjectFactory.GetObject(PROPRIETEDESC, _proprieteDescId);
				}
				return _proprieteDesc;
			}
			set
			{
				if (value != ProprieteDesc)
				{
					if (value != null)
					{
						this._proprieteDescId = value.GetUniqueId();
						this.ModifiedProperty["ProprieteDescId"] = value.GetUniqueId();
						base.OnPropertyChange("ProprieteDescId", value.GetUniqueId());
                        SetValue(ref _proprieteDesc, value, PROPRIETEDESC);
                    }
                    else
                    {
						this._proprieteDescId = null;
						this.ModifiedProperty["ProprieteDescId"] = null;
						base.OnPropertyChange(PROPRIETEDESC, null);
                        SetValue(ref _proprieteDesc, value, PROPRIETEDESC);
                    }
				}
			}
		}

		public string NatureReleveId { get => _natureReleveId; }
		public NatureReleve NatureReleve
		{
			get
			{
				if (_natureReleve == null && _natureReleveId != null)
				{
					_natureReleve = (NatureReleve)DomainObjectFactory.GetObject(NATURERELEVE, _natureReleveId);
				}
				return _natureReleve;
			}
			set
			{
				if (value != NatureReleve)
				{
					if (value != null)
					{
						this._natureReleveId = value.GetUniqueId();
						this.ModifiedProperty["NatureReleveId"] = value.GetUniqueId();
						base.OnPropertyChange("NatureReleveId", value.GetUniqueId());
                        SetValue(ref _natureReleve, value, NATURERELEVE);
                    }
                    else
                    {
						this._natureReleveId = null;
						this.ModifiedProperty["NatureReleveId"] = null;
						base.OnPropertyChange(NATURERELEVE, null);
                        SetValue(ref _natureReleve, value, NATURERELEVE);
                    }
				}
			}
		}

		public string AnomalieReleveId { get => _anomalieReleveId; }
		public AnomalieReleve AnomalieReleve
		{
			get
			{
				if (_anomalieReleve == null && _anomalieReleveId != null)
				{
					_anomalieReleve = (AnomalieReleve)DomainObjectFactory.GetObject(ANOMALIERELEVE, _anomalieReleveId);
				}
				return _anomalieReleve;
			}
			set
			{
				if (value != AnomalieReleve)
				{
					if (value != null)
					{
						this._anomalieReleveId = value.GetUniqueId();
						this.ModifiedProperty["AnomalieReleveId"] = value.GetUniqueId();
						base.OnPropertyChange("AnomalieReleveId", value.GetUniqueId());
                        SetValue(ref _anomalieReleve, value, ANOMALIERELEVE);
                    }
                    else
                    {
						this._anomalieReleveId = null;
						this.ModifiedProperty["AnomalieReleveId"] = null;
						base.OnPropertyChange(ANOMALIERELEVE, null);
                        SetValue(ref _anomalieReleve, value, ANOMALIERELEVE);
                    }
				}
			}
		}

		public string ElementParcId { get => _elementParcId; }
		public ElementParc ElementParc
		{
			get
			{
				if (_elementParc == null && _elementParcId != null)
				{
					_elementParc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _elementParcId);
				}
				return _elementParc;
			}
			set
			{
				if (value != ElementParc)
				{
					if (value != null)
					{
						this._elementParcId = value.GetUniqueId();
						this.ModifiedProperty["ElementParcId"] = value.GetUniqueId();
						base.OnPropertyChange("ElementParcId", value.GetUniqueId());
                        SetValue(ref _elementParc, value, ELEMENTPARC);
                    }
                    else
                    {
						this._elementParcId = null;
						this.ModifiedProperty["ElementParcId"] = null;
						base.OnPropertyChange(ELEMENTPARC, null);
                        SetValue(ref _elementParc, value, ELEMENTPARC);
                    }
				}
			}
		}

		public string ValeurString { get => _valeurString; set => SetValue(ref _valeurString, value, "ValeurString"); }
		public string ValeurTexte { get => _valeurTexte; set => SetValue(ref _valeurTexte, value, "ValeurTexte"); }
		public int ValeurInt { get => _valeurInt; set => SetValue(ref _valeurInt, value, "ValeurInt"); }
		public int ValeurEnum { get => _valeurEnum; set => SetValue(ref _valeurEnum, value, "ValeurEnum"); }
		public decimal ValeurDecimal { get => _valeurDecimal; set => SetValue(ref _valeurDecimal, value, "ValeurDecimal"); }
		public bool ValeurBool { get => _valeurBool; set => SetValue(ref _valeurBool, value, "ValeurBool"); }
		public DateTime ValeurDate { get => _valeurDate; set => SetValue(ref _valeurDate, value, "ValeurDate"); }

		#endregion HistoriqueCompteurMesure attributes

		public override void Load(ModelBase modelBase)
		{
			base.Load(modelBase);
			// The cast assumes the model is a ModelHistoriqueCompteurMesure; any other ModelBase
			// throws InvalidCastException here.
			ModelHistoriqueCompteurMesure index = (ModelHistoriqueCompteurMesure)modelBase;
			// Backing fields are assigned directly, so neither SetValue nor the reference setters'
			// bookkeeping runs during a load.
			_releveFait = index.ReleveFait;
			_obligatoire = index.Obligatoire;
			_valeurVide = index.ValeurVide;
			_valeurLue = index.ValeurLue;
			_valeurReelle = index.ValeurReelle;
			_numeroOrdre = index.NumeroOrdre;
			_conformite = index.Conformite;
			_conforme = index.Conforme;
			_dateHeure = index.DateHeure;
			_consigneProchainReleve = index.ConsigneProchainReleve;
			_matriculeAppareil = index.MatriculeAppareil;
			_lieu = index.Lieu;
			// Only the ids are copied; the related objects are fetched later by the getters, when
			// they are first read.
			_interventionId = index.InterventionId;
			_rapportId = index.RapportId;
			_compteurMesureId = index.CompteurMesureId;
			_proprieteDescId = index.ProprieteDescId;
			_natureReleveId = index.NatureReleveId;
			_anomalieReleveId = index.AnomalieReleveId;
			_elementParcId = index.ElementParcId;
			_valeurString = index.ValeurString;
			_valeurTexte = index.ValeurTexte;
			_valeurInt = index.ValeurInt;
			_valeurEnum = index.ValeurEnum;
			_valeurDecimal = index.ValeurDecimal;
			_valeurBool = index.ValeurBool;
			_valeurDate = index.ValeurDate;
			// The base fields are assigned again from the model after base.Load has run.
			_dateCreation = index.DateCreation;
			_dateModif = index.DateModif;
			_dateDerniereSynchro = index.DateDerniereSynchro;
			_id = index.Id;
			_libelle = index.Libelle;
			_userModifId = index.UserModifId;
			_userCreationId = index.UserCreationId;
			_actif = index.Actif;
			_uniqueId = index.UniqueId;
			// Runs last, once every field holds the model's values.
			AfterLoad(index);
		}

		#region Transients

		/// <summary>
		/// Pour faciliter cumul sur relevé sélectionné
		/// </summary>
		public HistoriqueCompteurMesure ReleveSuivant { get; set; }
		/// <summary>
		/// Transient links set by callers; Load does not fill them, and nothing in this class reads
		/// them.
		/// </summary>
		public HistoriqueCompteurMesure RelevePrecedent { get; set; }
		/// <summary>
		/// Returns the counter id itself, not a code taken from the counter object.
		/// </summary>
		public string CompteurMesureCode { get => CompteurMesureId; }
		/// <summary>
		/// The label is derived on each read. A counter gives "Id - Libelle"; otherwise a property
		/// gives its label plus " : Lieu" when Lieu is non-empty, for example "Pression : Cuve A".
		/// Assignments are ignored.
		/// </summary>
		public override string Libelle
		{
			get
			{
				if (this.CompteurMesure != null)
				{
					return string.Format("{0} - {1}", this.CompteurMesure.Id, this.CompteurMesure.Libelle);
				}
				else if (this.ProprieteDesc != null)
				{
                    string libelleRelevePropriete = this.ProprieteDesc.Libelle;

					if (!string.IsNullOrEmpty(Lieu))
					{
						libelleRelevePropriete += " : " + Lieu;
					}

					return libelleRelevePropriete;
				}
				return "";
			}
			set
			{
				// Impossible de changer le libelle puisque c'est un virtual model
			}
		}
		/// <summary>
		/// With all three flags off, ValeurInfos returns the bare value: Oui/Non for a state
		/// counter, the formatted number and unit for other counters, or the value and unit for a
		/// property that has been read.
		/// </summary>
		public string Infos { get => ValeurInfos(false, false, false); }

		/// <summary>
		/// Utiliser uniquement pour l'affichage, dnas le modificationcomptagecontentview
		/// </summary>
		public string ValeurEnumString { get; set; }

		/// <summary>
		/// Renvoie si l'état est coché
		/// </summary>
		public bool EtatLu { get => ValeurLue >= 1; set => ValeurLue = value ? 1 : 0; }
		/// <summary>
		/// Si le valeur est obligatoire ou si la nature du relevé dit que l'agent doit entrer obligatoirement une valeur
		/// </summary>
		public bool IsObligatoire { get => Obligatoire || NatureReleve?.ReleveObligatoire == true; }

		/// <summary>
		/// Sort detail computed by InterventionFactory from this record.
		/// </summary>
		public string OrdreTournee { get => InterventionFactory.Factory.ObtenirDetailTri(this); }


		public string Statut
		{
			get
			{
				return ReleveFait ? STATUT_RELEVEFAIT : STATUT_RELEVENONFAIT;
			}
		}

		/// <summary>
		/// Builds a multi-part label, for example "C12 - Compteur eau (TypeRapportReleve)" followed
		/// by "\r\n" and the Lieu. Each part is added only when its source is present, and with no
		/// counter and no property the result can start directly with " (".
		/// </summary>
		public string LibelleRapport
		{
			get
			{
				string rapport = "";
				if (this.CompteurMesure != null)
				{
					rapport = string.Format("{0} - {1}", this.CompteurMesure.Id, this.CompteurMesure.Libelle);
				}
				else if (this.ProprieteDesc != null)
				{
					rapport = string.Format("{0} - {1}", this.ProprieteDesc.Id, this.ProprieteDesc.Libelle);
				}


				if (Rapport != null)
				{
					rapport = rapport + " (" + Rapport.TypeRapportReleve
						+ ")";
				}


				if (!string.IsNullOrEmpty(Lieu))
				{
					rapport = rapport + "\r\n" + Lieu;
				}
				return rapport;
			} 
		}

		/// <summary>
		/// The three flags control the text: an optional nature-of-reading line, the "valeur lue"
		/// prefix, and a trailing line with the reading date taken from DateHeure. Counters take
		/// priority over properties, and with neither the result is an empty string.
		/// </summary>
		public string ValeurInfos(bool afficherDate = true, bool afficherTextes = true, bool afficherNatureReleve = false)
		{

			if (this.CompteurMesure != null)
			{
				// Four decimal digits are used for counter values, whatever the counter unit.
				string valeurText = tools.EvrenixUtils.DecimalTostring(ValeurLue, 4, true);
				// The state comes from EtatLu, which is true when ValeurLue >= 1; a reading of 0.5
				// therefore shows as Non.
				string etatText = EtatLu ? Trad.oui.UpperFirstChar() : Trad.non.UpperFirstChar();

				string libelleNatureReleve = this.NatureReleve?.Libelle ?? string.Empty;
				string result = string.Empty;

				// Whether a value exists is decided by the counter's own DateHeureReleve being
				// set, not by this record's ReleveFait or DateHeure.
				if (this.CompteurMesure.DateHeureReleve != DateTime.MinValue)
				{
					// State counters show Oui/Non instead of a number and never add a unit.
					if (this.CompteurMesure.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeEtat)
					{
						// With all flags false, only the bare value is returned, with no prefix or
						// date.
						if (!afficherDate && !afficherTextes && !afficherNatureReleve)
						{
							result = etatText;
						}
						else
						{
							// The nature label is added only when it is asked for and non-empty;
							// result starts empty, so the += below works either way.
							if (afficherNatureReleve && !string.IsNullOrEmpty(libelleNatureReleve))
								result = libelleNatureReleve + Environment.NewLine;
							result += afficherTextes ? Trad.valeur_lue.UpperFirstChar() + " " + etatText : etatText;
							result += afficherDate ? Environment.NewLine + Trad.date_releve.UpperFirstChar() + " " + EvrenixUtils.DateTimeToString(DateHeure, EvrenixUtils.ModeDateString.DATETIME) : string.Empty;
						}
					}
					else
					{
						if (!afficherDate && !afficherTextes && !afficherNatureReleve)
						{
							result = valeurText;
						}
						else
						{
							if (afficherNatureReleve && !string.IsNullOrEmpty(libelleNatureReleve))
								result = libelleNatureReleve + Environment.NewLine;
							// The unit label is appended whether or not the prefix text is shown.
							result += afficherTextes ? Trad.valeur_lue.UpperFirstChar() + " " + valeurText + " " + this.CompteurMesure.UniteComptageMesureLibelle : valeurText + " " + this.CompteurMesure.UniteComptageMesureLibelle;
							result += afficherDate ? Environment.NewLine + Trad.date_releve.UpperFirstChar() + " " + EvrenixUtils.DateTimeToString(DateHeure, EvrenixUtils.ModeDateString.DATETIME) : string.Empty;
						}
					}
				}
				else if (afficherTextes)
				{
					result = Trad.pas_valeur_relevee.UpperFirstChar();
				}
				return result;
			}
			else if (this.ProprieteDesc != null)
			{
				string valeurText = string.Empty;

				// Dispatches on the property type code. An unmatched code leaves valeurText empty,
				// so only the unit is shown.
				if (this.ProprieteDesc.TypePropriete != null)
				{
					if (this.ProprieteDesc.TypePropriete.Code == CodeLibelles.TypePropriete.CodeInt)
					{
						valeurText = ValeurInt.ToString();
					}
					else if (this.ProprieteDesc.TypePropriete.Code == CodeLibelles.TypePropriete.CodeDecimal)
					{
						// Decimal properties use their own NumberOfDecimalDigits rather than the
						// fixed 4 used for counters.
						valeurText = tools.EvrenixUtils.DecimalTostring(ValeurDecimal, this.ProprieteDesc.NumberOfDecimalDigits, true);
					}

					else if (this.ProprieteDesc.TypePropriete.Code == CodeLibelles.TypePropriete.CodeString || this.ProprieteDesc.TypePropriete.Code == CodeLibelles.TypePropriete.CodeEnum)
				{
					valeurText = ValeurString;
				}

					else if (this.ProprieteDesc.TypePropriete.Code == CodeLibelles.TypePropriete.CodeText)
				{
					valeurText = ValeurTexte;
				}

					else if (this.ProprieteDesc.TypePropriete.Code == CodeLibelles.TypePropriete.CodeBool)
				{
					valeurText = ValeurBool ? Trad.oui.UpperFirstChar() : Trad.non.UpperFirstChar();
				}

					else if (this.ProprieteDesc.TypePropriete.Code == CodeLibelles.TypePropriete.CodeDate)
				{
					valeurText = EvrenixUtils.DateToString(ValeurDate);
				}
				}
				else
				{
					// When the property has no type, it falls back to ValeurLue with 4 digits,
					// like a counter.
					valeurText = tools.EvrenixUtils.DecimalTostring(ValeurLue, 4, true);
				}

				string result;
				// For properties, ReleveFait decides whether a value is shown, and
				// afficherNatureReleve has no effect in this branch.
				if (ReleveFait)
				{
					if (!afficherDate && !afficherTextes)
					{
						// A missing UniteTechnique gives an empty label, so the value is followed
						// by a trailing space.
						result = valeurText + " " + (this.ProprieteDesc.UniteTechnique?.Libelle ?? string.Empty);
					}
					else
					{
						result = afficherTextes ? Trad.valeur_lue.UpperFirstChar() + " " + valeurText + " " + (this.ProprieteDesc.UniteTechnique?.Libelle ?? string.Empty) : valeurText + " " + (this.ProprieteDesc.UniteTechnique?.Libelle ?? string.Empty);
						result += afficherDate ? Environment.NewLine + Trad.date_releve.UpperFirstChar() + " " + EvrenixUtils.DateTimeToString(DateHeure, EvrenixUtils.ModeDateString.DATETIME) : string.Empty;
					}
				}
				else
				{
					result = Trad.pas_valeur_relevee.UpperFirstChar();
				}
				return result;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Returns either just the label or "Id - Libelle", from the counter first and then the
		/// property, and an empty string when neither is set.
		/// </summary>
		public string Title(bool uniquementLibelle)
		{
			if (this.CompteurMesure != null)
			{
				return uniquementLibelle ? this.CompteurMesure.Libelle : string.Format("{0} - {1}", this.CompteurMesure.Id, this.CompteurMesure.Libelle);
			}

			else if (this.ProprieteDesc != null)
			{
				return uniquementLibelle ? this.ProprieteDesc.Libelle : string.Format("{0} - {1}", this.ProprieteDesc.Id, this.ProprieteDesc.Libelle);
			}

			else return "";
		}



        #endregion Transients

        #region Pour la gestion de l'enregistrement
        /// <summary>
        /// A Rapport is saved here only when it has changed and is still marked ToCreate, so a new
        /// report is persisted before this record; a changed report that already exists is not
        /// saved by this method. A failed save returns false at once.
        /// </summary>
        internal override bool BeforeSave()
		{
			bool b = true;
			if (Rapport != null && this.Rapport.HaveChanged)
			{
                if (this.Rapport.ToCreate)
                {
                    b = this.Rapport.Save();
                    if (!b)
                    {
                        return false;
                    }
                }
                
			}
			return b;
		}

		/// <summary>
		/// After the base state is prepared, one operation named "operation." + OperationType +
		/// ".enregistrer" is added, with both its changementTour and nouveauCompteur flags set to
		/// false.
		/// </summary>
		internal override void PrepareState(ref ModificationState state)
		{
			base.PrepareState(ref state);

			OperationState op = new OperationState("operation." + state.OperationType + ".enregistrer");
			op.AddParametre("changementTour", false);
			op.AddParametre("nouveauCompteur", false);

			state.Operations.Add(op);
		}

		#endregion Pour la gestion de l'enregistrement

		/// <summary>
		/// Null sorts first. A record with an Intervention orders by ShapeType, then Intervention,
		/// then NumeroOrdre, then Id, and any record without one uses the base comparison. The
		/// other object is cast to HistoriqueCompteurMesure once the shape types are equal.
		/// </summary>
		public override int CompareTo(DomainObject other)
		{
			if(other == null)
				return 1;
            else if (this.Intervention != null)
			{
				int compareShapeType = this.ShapeType.CompareTo(other.ShapeType);
				if (compareShapeType == 0)
				{
					int compareIntervention = this.Intervention.CompareTo(((HistoriqueCompteurMesure)other).Intervention);
					if (compareIntervention == 0)
					{
						int compareNumeroOrdre = this.NumeroOrdre.CompareTo(((HistoriqueCompteurMesure)other).NumeroOrdre);
						if (compareNumeroOrdre == 0)
						{
							// When NumeroOrdre ties and Id is null, control falls through to the
							// final return 0, so the two records count as equal.
							if (Id != null)
							{
								return Id.CompareTo(other.Id);
							}
						}
						else
						{
							return compareNumeroOrdre;
						}
					}
					else
					{
						return compareIntervention;
					}
				}
				else
				{
					return compareShapeType;
				}
			}
			else
			{ 
			    return base.CompareTo(other);
			}

			return 0;
		}

        #region Impression
        //impr zm01

        public string Print_LibelleReleve
        {
            get
            {
                // Uses the counter type label when the chain resolves; otherwise it reads
                // ProprieteDesc.NatureReleve.Libelle, which assumes both of those are set.
                string libelle = this?.CompteurMesure?.TypeCompteur?.Libelle ?? this.ProprieteDesc.NatureReleve.Libelle;
                return libelle.UpperFirstChar();
            }
        }

        public string Print_LibelleUniteReleve
        {
            get
            {
                string libelleUnite = "";

                // A counter with a unit code prints the code, a counter without one prints an
                // empty string, and only records without a counter fall back to the property label
                // followed by " :".
                if (this?.CompteurMesure != null && this?.CompteurMesure?.UniteComptageMesure?.Code != null)
                {
                    libelleUnite = this?.CompteurMesure?.UniteComptageMesure?.Code;
                }
                else if (this?.CompteurMesure != null && this?.CompteurMesure?.UniteComptageMesure?.Code == null)
                {
                    libelleUnite = "";
                }
                else
                {
                    libelleUnite = this.ProprieteDesc.Libelle + " :";
                }
                

                return libelleUnite.UpperFirstChar();
            }
        }

        //impr zm02

        public string Print_Lieu
        {
            get
            {
                // Both null and an empty Lieu print the translated "inconnu" text with its first
                // letter capitalised.
                string lieuCompteur = this?.Lieu != "" && this?.Lieu != null
                    ? this.Lieu
                    : Trad.inconnu.UpperFirstChar();
                return lieuCompteur.UpperFirstChar();
            }
        }

        #endregion Impression

    }
}

/*
 * Describes a query sent to a data service. A query has a shape type, an optional facet name,
 * per-property criteria and sort orders in Attributes, selected columns, and nested joins to other
 * filters, and it also holds the rows fetched for it. Callers build one through the constructors
 * and the Sort, AddFiltreAttribute and Join helpers. ToDataServiceFiltre then produces the copy
 * that is sent, folding the facet name into the shape type and converting each join recursively.
 * SetResults stores the returned rows and records the row count and fetch time. The GeoJSON
 * classes at the end model a FeatureCollection response as plain properties named after the
 * GeoJSON members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class Filtre : ModelBase
	{
		/// <summary>
		/// Joins a shape type to a facet name or sub-shape type; for example "Parc" and
		/// "parcAtelier" give "Parc.parcAtelier". ToDataServiceFiltre and the four-argument
		/// constructor use it.
		/// </summary>
		private const char SEPARATEUR_SHAPETYPE = '.';

		public const string FILTREFACETTE_STOCK = "articlesEnStock";
		public const string FILTREFACETTE_CATALOGUE = "articlesCataloguePrix";

		#region Constantes

		public const string FACETTE_IN = "in";
		public const string FACETTE_INTERVENTION = "interventions";
		public const string FACETTE_DI_ENCOURS = "diEnCours";
		public const string FACETTE_DI_TERMINEES = "diTerminees";
		public const string FACETTE_ETABLISSEMENT = "etablissements";
		public const string FACETTE_INTERVENTION_JOUR = "interventionsDuJour";
		/// <summary>
		/// Names ending in an underscore act as prefixes: Queryable tests names with StartsWith
		/// against four of them, the puits and historique ITV/PTG ones.
		/// </summary>
		public const string FACETTE_HISTORIQUE_ITV = "historiqueITV_";
		public const string FACETTE_HISTORIQUE_PTG = "historiquePTG_";
		public const string FACETTE_HISTORIQUE_COMPTEUR = "historiqueCOMPTEUR_";
		public const string FACETTE_CONSIGNES_RELEVES = "consignesReleves_";
		public const string FACETTE_PUITS_ITV = "puitsITV_";
		public const string FACETTE_PUITS_PTG = "puitsPTG_";
		public const string FACETTE_CALENDRIER = "planning";
		public const string FACETTE_CALENDRIER_NONVALIDE = "pointagesNonValide";
		public const string FACETTE_CALENDRIER_JOUR = "pointagesDuJour";
		public const string FACETTE_CRITICITE = "criticite";
		public const string FACETTE_DISPONIBILITES = "disponibilites";
		public const string FACETTE_DISPONIBILITES_JOUR = "disponibilitesDuJour";
		public const string FACETTE_PERIODES_ASTREINTES = "periodesAstreintes";
		public const string FACETTE_PERIODES_ASTREINTES_JOUR = "periodesAstreintes";
		public const string FACETTE_STATUT = "statuts";
		public const string FACETTE_TYPE_MAINTENANCE = "typesMaintenance";
		public const string FACETTE_CIVILITE = "civilites";
		public const string FACETTE_TYPE_ELEMENTPARC = "typeElementParc";
		public const string FACETTE_TAUX_HORAIRE = "tauxHoraire";
		public const string FACETTE_NATURE = "natures";
		public const string FACETTE_SPECIALITE = "specialites";
		public const string FACETTE_PRIORITE = "priorites";
		public const string FACETTE_SUB_TYPE_MAINTENANCE = "sousTypesMaintenance";
		public const string FACETTE_ELEMENT_PAYE = "elementsPaye";
		public const string FACETTE_PERSONNE_RESSOURCES = "personnesRessources";
		public const string FACETTE_PARC = "parc";
		public const string FACETTE_PARC_LISTE = "parcListe";
		public const string FACETTE_PARC_ATELIER = "parcAtelier";
		public const string FACETTE_PARC_MAGASIN = "parcMagasin";
		public const string FACETTE_COMPTEUR = "compteurs";
		public const string FACETTE_TACHES = "taches";
		public const string FACETTE_PRIMES = "primes";
		public const string FACETTE_FRAIS = "frais";
		public const string FACETTE_ACTIVITE = "activites";
		public const string FACETTE_ETATPOINTAGE = "etatPointage";
		public const string FACETTE_CHRONO = "chronos";
		public const string FACETTE_SOUSSTATUT = "sousStatuts";
		public const string FACETTE_SECTIONS = "sections";
		public const string FACETTE_TYPEACTIVITE = "typesActivite";
		public const string FACETTE_PERSONNE_DEMANDEURS = "personnesDemandeurs";
		public const string FACETTE_ARTICLE = "articles";
		public const string FACETTE_ARTICLE_LIBRE = "articleLibre";
		public const string FACETTE_ARTICLE_VENDU = "articleVendu";
		/// <summary>
		/// Composite facet built at compile time: "articlesEnStock+articleLibre".
		/// </summary>
		public const string FACETTE_ARTICLE_RESSOURCE = FILTREFACETTE_STOCK + "+" + FACETTE_ARTICLE_LIBRE;
		public const string FACETTE_RELARTICLEPARC = "RelArticleParc";
		public const string FACETTE_DEMANDESORTIEMAGASIN = "demandeSortieMagasin";
		public const string FACETTE_LIGNEDEPENSE = "ligneDepense";
		public const string FACETTE_UNITEGESTION = "uniteGestion";
		public const string FACETTE_FOURNISSEUR = "fournisseurs";
		public const string FACETTE_PROPRIETEVALEUR = "proprietesValeur";
		public const string FACETTE_ASTREINTE = "astreintes";
		public const string FACETTE_ASTREINTE_PTG = "astreintePTG";
		public const string FACETTE_RELZONEASTREINTE = "relZoneAstreinte";
		public const string FACETTE_ZONEASTREINTE = "zoneAstreinte";
		public const string FACETTE_GRANDEURPHYSIQUE = "grandeurPhysique";
		public const string FACETTE_TYPERAPPORTRELEVE = "typeRapportReleve";
		public const string FACETTE_NONREALISTACHE = "tacheCauseNonRealisation";
		public const string FACETTE_TYPECOMPTEUR = "typeCompteur";
		public const string FACETTE_RELANOMALIENATURE = "relAnomalieNature";
		public const string FACETTE_ANOMALIENATURE = "anomalieNature";
		public const string FACETTE_RELNATURERELEVE = "relNatureReleve";
		public const string FACETTE_RELNATURERELEVEPERSONNE = "relNatureRelevePersonne";
		public const string FACETTE_NATURERELEVE = "natureReleve";
		public const string FACETTE_TERME_RELEVE = "termesReleve";
		public const string FACETTE_TERME_INTERVENTION = "termesIntervention";
		public const string FACETTE_TERME_DI = "termesDI";
		public const string FACETTE_PROP_INTERVENTION = "proprietesIntervention";
		public const string FACETTE_PROP_DI = "proprietesDemandeIntervention";
		public const string FACETTE_PROP_ELEMENTPARC = "proprietesElementParc";
		public const string FACETTE_PROP_OPERATIONMAINTENANCE = "proprietesOperationMaintenance";
		public const string FACETTE_RELEVESAISIELIBRE = "releveSaisieLibre";
		public const string FACETTE_FICHIERS = "fichiers_";
		public const string FACETTE_USAGERS = "usagers_";
		public const string FACETTE_RELFOURNISSEUR = "relFournisseur";
		public const string FACETTE_FAMILLE_ARTICLE = "familleArticle";
		public const string FACETTE_FAMILLE_PARC = "familleParc";
		public const string FACETTE_JOURS_FERIES = "joursFeries";
		public const string FACETTE_GEOPOSITIONNEMENT = "geoPositonnement";
		public const string FACETTE_DEVISE = "devises";
		public const string FACETTE_CAUSE_REFUS = "causeRefus";
		public const string FACETTE_TYPE_DEVIS = "typeDevis";
		public const string FACETTE_TYPEACHATVENTE_LIGNE_DEVIS = "typeAchatVenteLigneDevis";
		public const string FACETTE_DEVIS = "devis";
		public const string FACETTE_RELARTICLEETABLISSEMENT = "relArticleEtablissement";
		public const string FACETTE_RESSOURCES_MATERIELLES = "ressourcesMaterielles";
		public const string FACETTE_MESSAGE_RECU = "messageRecu";
		public const string FACETTE_MESSAGE = "message";
		public const string FACETTE_PIECEJOINTE = "pieceJointe";
		public const string FACETTE_RELDESTINATAIREMESSAGE = "relDestinataireMessage";
		public const string FACETTE_MAGASINS = "magasins";
		public const string FACETTE_LOCALISATION_PARC = "localisationParc";
		public const string FACETTE_ETAT_INVENTAIRE = "etatsInventaire";

		#endregion

		public const string FACETTE_PERSONNE_INTERLOCUTEUR = "Interlocuteur";
		public const string FACETTE_PERSONNE_DEMANDEUR = "Demandeur";
		public const string FACETTE_PERSONNE_RESPONSABLE = "Responsable";
		public const string FACETTE_PERSONNE_INTERVENANT = "Intervenant";
		public const string FACETTE_PERSONNE_DESTINATAIRE = "Destinataire";

		/// <summary>
		/// Entity kind being queried; the service copy may extend it with the separator and the
		/// facet name.
		/// </summary>
		[DataMember]
		public string ShapeType { get; set; }

		/// <summary>
		/// With EmitDefaultValue = false, a null dictionary is left out of the serialized form;
		/// ToDataServiceFiltre hands the same instance to the copy.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public Dictionary<string, string> ExtendedProperties { get; set; }

		/// <summary>
		/// Facet name. When it is empty, Queryable returns true and GetUniqueId builds a generated
		/// id from ShapeType.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }

		[DataMember]
		public string[] Select { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string[] Expand { get; set; }

		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public string User { get; set; }

		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public string Base { get; set; }

		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public string Categorie { get; set; }

		/// <summary>
		/// Set by SetResults to the row count, or -1 when the results are null; a value of 0 is
		/// omitted on serialization because of EmitDefaultValue = false.
		/// </summary>
		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public int NbLignes { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public DateTime DateRecuperation { get; set; }

		/// <summary>
		/// Only SetResults assigns this, and it updates NbLignes, DateRecuperation and, if empty,
		/// Id at the same time.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<string> Results { get; private set; }

		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public bool EnAlerte { get; set; }

		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public bool RaffraichirAutomatiquement { get; set; }

		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public bool Recuperable { get; set; }

		[DataMember(EmitDefaultValue = false), ReadOnly(true)]
		public bool Recapitulatif { get; set; }

		/// <summary>
		/// Keyed by property name, with one FilterAttribute per property holding its bounds, value,
		/// reverse flag and sort order. The constructor creates it, but DataContractSerializer does
		/// not run constructors, so Sort and AddFiltreAttribute recreate it when it is null after
		/// deserialization.
		/// </summary>
		[DataMember]
		public Dictionary<string, FilterAttribute> Attributes { get; set; }

		/// <summary>
		/// The inline initializer is also skipped by DataContractSerializer, which is why Join
		/// recreates the list and ToDataServiceFiltre tests it for null.
		/// </summary>
		[DataMember]
		public List<Join> Joins { get; set; } = new List<Join>();

		[DataMember(EmitDefaultValue = false)]
		public int NumRow { get; set; }

		/// <summary>
		/// Example: ShapeType "Intervention" and Name "diEnCours" give a filter whose ShapeType is
		/// "Intervention.diEnCours" and whose Name is unset. Id is carried only for Recapitulatif
		/// filters. Expand, User, Base, Categorie and Results are not copied. Attributes, Select
		/// and ExtendedProperties are shared by reference, so changing one filter's collection
		/// changes the other's.
		/// </summary>
		public Filtre ToDataServiceFiltre()
		{
			Filtre f = new Filtre(string.IsNullOrEmpty(Name) ? ShapeType : ShapeType + (char)SEPARATEUR_SHAPETYPE + Name)
			{
				Id = this.Recapitulatif ? this.Id : null,
				NumRow = NumRow,
				ExtendedProperties = ExtendedProperties,
				Attributes = Attributes,
				Select = Select
			};
			if (Joins != null)
			{
				// Each join is rebuilt around a converted nested filter, so the facet folding
				// applies at every depth while Kind, ForeignKey, Libelle and Property are kept.
				foreach (Join j in Joins)
				{
					f.Joins.Add(new Join()
					{
						Filtre = j.Filtre.ToDataServiceFiltre(),
						ForeignKey = j.ForeignKey,
						Kind = j.Kind,
						Libelle = j.Libelle,
						Property = j.Property
					});
				}
			}
			return f;
		}

		/// <summary>
		/// Returns false only for names starting with one of the four puits/historique ITV/PTG
		/// prefixes, e.g. "puitsITV_" followed by anything. Names with any other prefix, and empty
		/// names, return true.
		/// </summary>
		public bool Queryable
		{
			get
			{
				if (string.IsNullOrEmpty(Name)) { return true; }
				if (Name.StartsWith(FACETTE_PUITS_ITV)
					|| Name.StartsWith(FACETTE_PUITS_PTG)
					|| Name.StartsWith(FACETTE_HISTORIQUE_ITV)
					|| Name.StartsWith(FACETTE_HISTORIQUE_PTG)
					) { return false; }
				return true;
			}
		}

		public enum KindSerialize { Xml, JSon };

		public Filtre()
		{
			Attributes = new Dictionary<string, FilterAttribute>();
		}

		public Filtre(string shapeType)
		: this()
		{
			this.ShapeType = shapeType;
		}

		public Filtre(string shapeType, string facette)
		: this()
		{
			this.ShapeType = shapeType;
			this.Name = facette;
		}

		/// <summary>
		/// The shapeType argument can carry the facet as "Intervention|diEnCours". That gives
		/// ShapeType "Intervention" and Name "diEnCours", the name argument is then ignored, and
		/// any segment after a second pipe is dropped.
		/// </summary>
		public Filtre(string shapeType, string sousShapeType, string name, string data)
		: this()
		{
			if (shapeType.Contains("|"))
			{
				string[] wrkTab = shapeType.Split('|');
				this.ShapeType = wrkTab[0];
				this.Name = wrkTab[1];
			}
			else
			{
				this.ShapeType = shapeType;
				this.Name = name;
			}
			// Applied after the split, so the sub-shape follows the first segment;
			// "Intervention|diEnCours" with "X" yields ShapeType "Intervention.X".
			if (!string.IsNullOrEmpty(sousShapeType))
			{
				this.ShapeType = this.ShapeType + SEPARATEUR_SHAPETYPE + sousShapeType;
			}
		}

		/// <summary>
		/// On an existing entry only Sorting changes and its bounds and value are kept; otherwise a
		/// new entry is made that holds only the sort order.
		/// </summary>
		public void Sort(string propertyName, SortOrder order = SortOrder.Ascending)
		{
			if (Attributes == null) { Attributes = new Dictionary<string, FilterAttribute>(); }
			if (Attributes.ContainsKey(propertyName) && Attributes[propertyName] != null)
			{
				Attributes[propertyName].Sorting = order;
			}
			else
			{
				Attributes[propertyName] = new FilterAttribute() { PropertyName = propertyName, Sorting = order };
			}
		}

		public void AddFiltreAttribute(string propertyName, object value)
		{
			// A SortOrder argument is routed to Sort rather than stored as a value; anything else
			// becomes the Value with no bounds.
			if (value is SortOrder)
			{
				Sort(propertyName, (SortOrder)value);
			}
			else
			{
				AddFiltreAttribute(propertyName, null, value, null, false);
			}
		}

		public void AddFiltreAttribute(string propertyName, object infValue, object value)
		{
			AddFiltreAttribute(propertyName, infValue, value, null, false);
		}

		public void AddFiltreAttribute(string propertyName, object infValue, object value, object supValue)
		{
			AddFiltreAttribute(propertyName, infValue, value, supValue, false);
		}

		/// <summary>
		/// Merge rules for an existing entry: only the non-null arguments overwrite, and Reverse is
		/// always replaced. Example: an entry with InfValue "1" updated with (null, "5", null)
		/// keeps "1" and gets Value "5". A new entry takes all three as given, with nulls left
		/// null.
		/// </summary>
		public void AddFiltreAttribute(string propertyName, object infValue, object value, object supValue, bool reverse = false)
		{
			if (Attributes == null) { Attributes = new Dictionary<string, FilterAttribute>(); }
			if (Attributes.ContainsKey(propertyName) && Attributes[propertyName] != null)
			{
				if (infValue != null) Attributes[propertyName].InfValue = AttributeValueToString(infValue);
				if (value != null) Attributes[propertyName].Value = AttributeValueToString(value);
				if (supValue != null) Attributes[propertyName].SupValue = AttributeValueToString(supValue);
				Attributes[propertyName].Reverse = reverse;
			}
			else
			{
				Attributes[propertyName] = new FilterAttribute()
				{
					PropertyName = propertyName,
					InfValue = AttributeValueToString(infValue),
					Value = AttributeValueToString(value),
					SupValue = AttributeValueToString(supValue),
					Reverse = reverse
				};
			}
		}

		/// <summary>
		/// Replaces any previous "Quand" entry entirely instead of merging. Values go through
		/// AttributeValueToString, so dates use the "s" pattern.
		/// </summary>
		public void AddFiltreAttributeQuand(string codeStatut, object infValue, object value, object supValue, bool reverse = false)
		{
			Attributes["Quand"] = new QuandFilterAttribute()
			{
				PropertyName = "Quand",
				InfValue = AttributeValueToString(infValue),
				Value = AttributeValueToString(value),
				SupValue = AttributeValueToString(supValue),
				Reverse = false,
				CodeStatut = codeStatut
			};
		}

		/// <summary>
		/// Replaces any previous "Qui" entry. Values use plain ToString, so a DateTime here gets
		/// the current culture's default format, unlike the "s" pattern used elsewhere.
		/// </summary>
		public void AddFiltreAttributeQui(string codeStatut, object infValue, object value, object supValue, bool reverse = false)
		{
			Attributes["Qui"] = new QuiFilterAttribute()
			{
				PropertyName = "Qui",
				InfValue = infValue == null ? null : infValue.ToString(),
				Value = value == null ? null : value.ToString(),
				SupValue = supValue == null ? null : supValue.ToString(),
				Reverse = false,
				CodeStatut = codeStatut
			};
		}

		/// <summary>
		/// If the joined filter already has joins of its own, the kind is forced to Group with
		/// Libelle "Id", overriding the caller's kind. Returns this so calls can be chained.
		/// </summary>
		public Filtre Join(string property, Filtre filtre, Join.JoinKind kind = data.Join.JoinKind.Simple, bool foreignKey = true)
		{
			string libelleJoin = "";
			if (filtre.Joins != null && filtre.Joins.Count > 0)
			{
				kind = data.Join.JoinKind.Group;
				libelleJoin = "Id";
			}
			if (this.Joins == null) { this.Joins = new List<Join>(); }
			this.Joins.Add(new Join() { Filtre = filtre, Property = property, Kind = kind, ForeignKey = foreignKey, Libelle = libelleJoin });
			return this;
		}

		/// <summary>
		/// Order: the existing Id, then Name, then a generated "liste" + ShapeType + "_" + the
		/// absolute hash code, e.g. "listeParc_" followed by digits.
		/// </summary>
		public string GetUniqueId()
		{
			if (!string.IsNullOrEmpty(Id)) return Id;
			if (string.IsNullOrEmpty(Name)) return "liste" + ShapeType + "_" + Math.Abs(GetHashCode()).ToString();
			return Name;
		}

		#region Resultats
		private const int _multiplier = 89;
		/// <summary>
		/// Id is filled before the rows are stored, so a filter with results always has an
		/// identifier. DateRecuperation takes local time.
		/// </summary>
		public void SetResults(List<string> results)
		{
			if (string.IsNullOrEmpty(Id)) Id = GetUniqueId();
			Results = results;
			NbLignes = results != null ? results.Count : -1;
			DateRecuperation = DateTime.Now;
		}
		#endregion

		/// <summary>
		/// Dates are formatted with the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss), which carries
		/// no time zone. Other values use ToString, so numbers follow the current culture.
		/// </summary>
		private string AttributeValueToString(object val)
		{
			if (val == null) { return null; }
			if (val is DateTime) return ((DateTime)val).ToString("s");
			return val.ToString();
		}
	}

	#region Modèle de résultats GeoJSon

	/// <summary>
	/// Base geometry; type names the GeoJSON geometry kind, and the subclasses add the coordinates
	/// for Point and Polygon.
	/// </summary>
	public class GJsonGeometry
	{
		public string type { get; set; }
	}

	// geometry.type = Point
	public class GJsonPointGeometry : GJsonGeometry
	{
		public List<double> coordinates { get; set; }
	}

	// geometry.type = Polygon
	public class GJsonPolygonGeometry : GJsonGeometry
	{
		/// <summary>
		/// A Polygon is a list of rings, each ring a list of positions, and each position a list of
		/// numbers.
		/// </summary>
		public List<List<List<double>>> coordinates { get; set; }
	}

	public class GJsonProperties
	{
		public string description { get; set; }
		public string image { get; set; }
		public string city { get; set; }
		/// <summary>
		/// Free-form payload for the feature, typed as object so any structure can be carried.
		/// </summary>
		public object values { get; set; }
		public string shapeType { get; set; }
	}

	public class GJsonFeature
	{
		public string id { get; set; }
		public string type { get; set; }
		public GJsonGeometry geometry { get; set; }
		public GJsonProperties properties { get; set; }
	}

	public class GeoJsonModel
	{
		public string type { get; set; }
		public List<GJsonFeature> features { get; set; }
	}

	#endregion
}

/*
 * Declares twelve data-contract classes for records carried through the connector's imports and
 * exports. Each class is a flat set of string properties marked DataMember, so
 * DataContractSerializer reads and writes them by name. No class holds logic, conversion or
 * validation, so dates, amounts, quantities and flags stay as raw text through a serialization
 * round trip. Each class derives from ITEM, ITEMAvecAttributs or ITEMAvecProprietes and inherits
 * whatever those declare. Only ITEM610 and ITEM345 also carry an ItemDescription attribute, whose
 * values are plain strings the compiler cannot check.
 */
using data;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Xml.Schema;
using System.Xml.XPath;

namespace evrenix.antenna.business.connector
{
	// fonctions génériques utilisables pour l'import, l'export et l'import/export sur plusieurs versions...
	// ce code est destiné à l'ensemble des services bâtis sur l'antenne Evrenix c'est pour cela que le nom des classes commence par ITEM

	#region classes ITEM .... iprovidées pour tous les services de l'antenne

	[DataContract]
	public class ITEM600 : ITEMAvecAttributs
	{
		/// <summary>
		/// No member sets Order, so DataContractSerializer writes them after any base-contract
		/// members in ordinal name order, not declaration order, and expects that same order when
		/// reading. Here that gives APPE_HABIT, ARCHIVE, CODEST_MAINT, then CODE_AXE, CODE_CONT and
		/// so on, because 'S' sorts before '_' in ordinal comparison. Moving a property in the
		/// source therefore changes nothing on the wire, while renaming one can move it.
		/// </summary>
		[DataMember]
		public string NUM_DI { get; set; }

		[DataMember]
		public string LIBE_DI { get; set; }

		[DataMember]
		public string CODE_EXT { get; set; }

		[DataMember]
		public string APPE_HABIT { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string STATUT { get; set; }

		/// <summary>
		/// DATE_STATUT, DATE_DEBUT and DATE_FIN are strings, so no date format is parsed or
		/// enforced here; the receiver gets exactly the text the sender wrote, and an empty or
		/// malformed date deserializes without error.
		/// </summary>
		[DataMember]
		public string DATE_STATUT { get; set; }

		[DataMember]
		public string TYPE_MAINT { get; set; }

		[DataMember]
		public string CODEST_MAINT { get; set; }

		[DataMember]
		public string CODE_SPEC { get; set; }

		[DataMember]
		public string CODE_NATT { get; set; }

		[DataMember]
		public string DEMANDE { get; set; }

		[DataMember]
		public string REPONSE { get; set; }

		[DataMember]
		public string DEMANDEUR { get; set; }

		[DataMember]
		public string DESTINATAIR { get; set; }

		/// <summary>
		/// COUT_PREVU and DUREE_ARRET are text as well, so no culture or decimal separator is
		/// applied: "12,5" and "12.5" both round-trip unchanged, and nothing in this class turns
		/// either into a number.
		/// </summary>
		[DataMember]
		public string COUT_PREVU { get; set; }

		[DataMember]
		public string DUREE_ARRET { get; set; }

		[DataMember]
		public string CODE_PRIORITE { get; set; }

		[DataMember]
		public string DATE_DEBUT { get; set; }

		[DataMember]
		public string DATE_FIN { get; set; }

		[DataMember]
		public string CODE_SECTBUDG { get; set; }

		[DataMember]
		public string CODE_AXE { get; set; }

		[DataMember]
		public string CODE_CONT { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

		/// <summary>
		/// IsRequired is left false on every member, so an element missing from incoming XML leaves
		/// its property null; on output a null property is still written, as a nil element, because
		/// EmitDefaultValue is left at its default of true.
		/// </summary>
		[DataMember]
		public string ARCHIVE { get; set; }

	}

	/// <summary>
	/// ITEM610 repeats many member names of ITEM600, such as APPE_HABIT, STATUT and DEMANDE, but
	/// declares them itself rather than inheriting them, so either contract can change without
	/// touching the other. Its ItemDescription passes only the named Import and ShapeType strings,
	/// with no positional argument.
	/// </summary>
	[DataContract]
	[ItemDescription(Import = "importInterventions", ShapeType = "Intervention")]
	public class ITEM610 : ITEMAvecAttributs
	{

		[DataMember]
		public string NUMERO { get; set; }

		[DataMember]
		public string LIBE_INTER { get; set; }

		[DataMember]
		public string APPE_HABIT { get; set; }

		[DataMember]
		public string STATUT { get; set; }

		[DataMember]
		public string TYPE_MAINT { get; set; }

		[DataMember]
		public string CODEST_MAINT { get; set; }

		[DataMember]
		public string CODE_SPEC { get; set; }

		[DataMember]
		public string CODE_NATT { get; set; }

		[DataMember]
		public string DEMANDE { get; set; }

		[DataMember]
		public string COMPTE_RENDU { get; set; }

		[DataMember]
		public string DEMANDEUR { get; set; }

		[DataMember]
		public string CODE_PRIORITE { get; set; }

		[DataMember]
		public string CODE_RESP { get; set; }

		[DataMember]
		public string NIVEAU_MAINT { get; set; }

		/// <summary>
		/// The element name is exactly the property name, so DUREE_ARRE here and DUREE_ARRET in
		/// ITEM600 are separate elements; renaming either changes the contract, and a peer still
		/// sending the old name would have that value left unmatched and the property read as null.
		/// </summary>
		[DataMember]
		public string DUREE_ARRE { get; set; }

		[DataMember]
		public string CODE_SECTBUDG { get; set; }

		[DataMember]
		public string AXE_ANALYTIQUE { get; set; }

		[DataMember]
		public string CODE_CONT { get; set; }

		/// <summary>
		/// The DATEDEB_, DATEFIN_ and other date members are independent strings; nothing here ties
		/// a start to its end, so an end earlier than its start passes through serialization
		/// untouched.
		/// </summary>
		[DataMember]
		public string DATEDEB_PREVU { get; set; }

		[DataMember]
		public string DATEDEB_REEL { get; set; }

		[DataMember]
		public string DATEFIN_PREVU { get; set; }

		[DataMember]
		public string DATEFIN_REEL { get; set; }

		[DataMember]
		public string DATE_DEMANDE { get; set; }

		[DataMember]
		public string DATEBUTEE { get; set; }

		[DataMember]
		public string DATEOUVERTURE { get; set; }

		[DataMember]
		public string CHARGE_A_PLANIF { get; set; }

		[DataMember]
		public string DURE_REEL { get; set; }

		/// <summary>
		/// INTERV_ORIG and INTERVENTION_MERE hold references as text only; nothing here resolves
		/// them to another ITEM610, so the serialized graph stays flat and a reference to an
		/// unknown record is not detected by this class.
		/// </summary>
		[DataMember]
		public string INTERV_ORIG { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

		[DataMember]
		public string COMMENTAIRE_INTERNE { get; set; }

		[DataMember]
		public string INTERVENTION_MERE { get; set; }

		[DataMember]
		public string PARC { get; set; }

		[DataMember]
		public string CAUSE { get; set; }

	}

	/// <summary>
	/// ITEM450 shows the wire order plainly: CODE_NATURE_RELEVE, COMPTEUR, DATE, DATE2, INCREMENT,
	/// INTERVENANT, INTERVENTION, LIEU, QUANTITE, REF_EXTERNE. CODE_ sorts before COMP at 'D'
	/// against 'M', DATE before DATE2 as the shorter prefix, and INTERVENANT before INTERVENTION at
	/// 'A' against 'T'.
	/// </summary>
	[DataContract]
	public class ITEM450 : ITEM
	{
		[DataMember]
		public string COMPTEUR { get; set; }

		[DataMember]
		public string QUANTITE { get; set; }

		[DataMember]
		public string INCREMENT { get; set; }

		[DataMember]
		public string INTERVENANT { get; set; }

		[DataMember]
		public string DATE { get; set; }

		[DataMember]
		public string DATE2 { get; set; }

		[DataMember]
		public string INTERVENTION { get; set; }

		[DataMember]
		public string LIEU { get; set; }

		[DataMember]
		public string CODE_NATURE_RELEVE { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }
	}

	/// <summary>
	/// ITEM460 is six strings with no ItemDescription; its wire order is APPELLATION, DATE,
	/// INCREMENT, REF_EXTERNE, TYPE, VALEUR.
	/// </summary>
	[DataContract]
	public class ITEM460 : ITEM
	{
		[DataMember]
		public string APPELLATION { get; set; }

		[DataMember]
		public string TYPE { get; set; }

		[DataMember]
		public string DATE { get; set; }

		[DataMember]
		public string VALEUR { get; set; }

		[DataMember]
		public string INCREMENT { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

	}

	[DataContract]
	public class ITEM330 : ITEM
	{

		[DataMember]
		public string NUM_CMDA { get; set; }

		[DataMember]
		public string STATUT { get; set; }

		[DataMember]
		public string LIBE_CMDA { get; set; }

		[DataMember]
		public string CODE_FOUR { get; set; }

		[DataMember]
		public string DATE { get; set; }

		[DataMember]
		public string CODE_DEVICMDA { get; set; }

		[DataMember]
		public string CODE_TRSP { get; set; }

		[DataMember]
		public string INTERLOCUTEUR { get; set; }

		[DataMember]
		public string CODE_RGLT { get; set; }

		[DataMember]
		public string CODE_COND { get; set; }

		[DataMember]
		public string CODE_SITE { get; set; }

		[DataMember]
		public string CODE_SIGNATAIRE { get; set; }

		[DataMember]
		public string CODE_ACHETEUR { get; set; }

		[DataMember]
		public string CTRL_QUALCMDA { get; set; }

		[DataMember]
		public string CMD_OUV { get; set; }

		[DataMember]
		public string DATE_LIVSCMDA { get; set; }

		[DataMember]
		public string DATE_LIVPCMDA { get; set; }

		[DataMember]
		public string DATE_DERNIMP { get; set; }

		[DataMember]
		public string CODE_ADRFACT { get; set; }

		[DataMember]
		public string COM_DEBUT { get; set; }

		[DataMember]
		public string COM_FIN { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string CODE_DEVISE { get; set; }

		/// <summary>
		/// MONTANT and CODE_DEVISE travel as separate strings; nothing here requires CODE_DEVISE to
		/// be set when MONTANT is, or checks that MONTANT is numeric.
		/// </summary>
		[DataMember]
		public string MONTANT { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }
	}

	[DataContract]
	public class ITEM340 : ITEM
	{
		[DataMember]
		public string NUM_DA { get; set; }

		[DataMember]
		public string STATUT { get; set; }

		[DataMember]
		public string CODE_MAG { get; set; }

		[DataMember]
		public string CODE_ARTI { get; set; }

		[DataMember]
		public string LIBELLE { get; set; }

		[DataMember]
		public string DESIGNA { get; set; }

		[DataMember]
		public string TYPE_ACHAT { get; set; }

		[DataMember]
		public string CODE_FOUR { get; set; }

		[DataMember]
		public string REF_FAB { get; set; }

		[DataMember]
		public string REF_FOUR { get; set; }

		[DataMember]
		public string DATE_ACHAT { get; set; }

		[DataMember]
		public string QTE_DEM { get; set; }

		[DataMember]
		public string CODE_UNIT { get; set; }

		[DataMember]
		public string PRIX_UNIT { get; set; }

		[DataMember]
		public string CODE_DEVISE { get; set; }

		[DataMember]
		public string REMISE { get; set; }

		/// <summary>
		/// MONTANT is carried as sent, not derived from QTE_DEM, PRIX_UNIT and REMISE. For example,
		/// a record with QTE_DEM "2", PRIX_UNIT "10" and MONTANT "25" serializes exactly as given.
		/// </summary>
		[DataMember]
		public string MONTANT { get; set; }

		[DataMember]
		public string DEMANDEUR { get; set; }

		[DataMember]
		public string CODE_ACHETEUR { get; set; }

		[DataMember]
		public string DATE_LVP { get; set; }

		[DataMember]
		public string DATE_LVS { get; set; }

		[DataMember]
		public string DATE_MAJPRIX { get; set; }

		[DataMember]
		public string DATE_VALPRIX { get; set; }

		[DataMember]
		public string CTRL_QUAL { get; set; }

		[DataMember]
		public string NEGOCIE { get; set; }

		[DataMember]
		public string REGPT { get; set; }

		[DataMember]
		public string DP_RETOUR { get; set; }

		[DataMember]
		public string DP_SEULE { get; set; }

		[DataMember]
		public string CODE_SITE { get; set; }

		[DataMember]
		public string CODE_ADRLV { get; set; }

		/// <summary>
		/// The nine IMPU_ members are independent optional strings; a record may carry any subset
		/// of them, and each one left out of the XML reads back as null.
		/// </summary>
		[DataMember]
		public string IMPU_ITV { get; set; }

		[DataMember]
		public string IMPU_PARC { get; set; }

		[DataMember]
		public string IMPU_SECTBUD { get; set; }

		[DataMember]
		public string IMPU_CONTRAT { get; set; }

		[DataMember]
		public string IMPU_AXEA { get; set; }

		[DataMember]
		public string IMPU_ETAB { get; set; }

		[DataMember]
		public string IMPU_SOCIETE { get; set; }

		[DataMember]
		public string IMPU_CPTG { get; set; }

		[DataMember]
		public string IMPU_SEGMA { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

	}

	/// <summary>
	/// ITEM345 is the only class here whose ItemDescription has a positional argument and a Matrice
	/// value, and, unlike every other class in this file, it declares no REF_EXTERNE member.
	/// </summary>
	[DataContract]
	[ItemDescription("4.5", Import = "importLivraisonsAchat", ShapeType = "LivraisonAchat", Matrice = "Modele_receptions_achats_evrenix.xls")]
	public class ITEM345 : ITEM
	{
		[DataMember]
		public string NUM_LIVA { get; set; }

		[DataMember]
		public string REF_BL { get; set; }

		[DataMember]
		public string RETOUR { get; set; }

		[DataMember]
		public string CODE_FOUR { get; set; }

		[DataMember]
		public string CODE_DEVILIVA { get; set; }

		[DataMember]
		public string DATE_LIV { get; set; }

		[DataMember]
		public string CODE_RECEP { get; set; }

		[DataMember]
		public string STATUT { get; set; }

		[DataMember]
		public string CODE_SITE { get; set; }

		[DataMember]
		public string NOTELIVA { get; set; }

	}

	/// <summary>
	/// ITEM70 pairs BUDG_ and AUTO_ members by the suffixes MO, MAG, ADI and TVX but keeps all
	/// eight as separate text values. ACTIF, like the other flags, is a string, so any text is
	/// accepted as written.
	/// </summary>
	[DataContract]
	public class ITEM70 : ITEM
	{
		[DataMember]
		public string CODE_SECT { get; set; }

		[DataMember]
		public string LIBE_SECT { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string TYPE_SECT { get; set; }

		[DataMember]
		public string DEB_VALID { get; set; }

		[DataMember]
		public string FIN_VALID { get; set; }

		[DataMember]
		public string REG_GRP { get; set; }

		[DataMember]
		public string IMP_DIRECT { get; set; }

		[DataMember]
		public string BUDG_MO { get; set; }

		[DataMember]
		public string BUDG_MAG { get; set; }


		[DataMember]
		public string BUDG_ADI { get; set; }

		[DataMember]
		public string BUDG_TVX { get; set; }

		[DataMember]
		public string AUTO_MO { get; set; }

		[DataMember]
		public string AUTO_MAG { get; set; }

		[DataMember]
		public string AUTO_ADI { get; set; }

		[DataMember]
		public string AUTO_TVX { get; set; }

		[DataMember]
		public string RESPONSABLE { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

		[DataMember]
		public string ACTIF { get; set; }
	}

	/// <summary>
	/// ITEM40, ITEM50 and ITEM60 all derive from ITEMAvecProprietes, and each declares its own copy
	/// of the members from ADRESSE1 to CODE_GRP, plus REF_EXTERNE and ACTIF. A change to one of
	/// those members has to be repeated in each class to keep the three contracts alike.
	/// </summary>
	[DataContract]
	public class ITEM40 : ITEMAvecProprietes
	{

		[DataMember]
		public string CODE_CLIE { get; set; }

		[DataMember]
		public string LIBE_CLIE { get; set; }

		[DataMember]
		public string ADRESSE1 { get; set; }

		[DataMember]
		public string ADRESSE2 { get; set; }

		[DataMember]
		public string ADRESSE3 { get; set; }

		[DataMember]
		public string CODEPOSTAL { get; set; }

		[DataMember]
		public string VILLE { get; set; }

		[DataMember]
		public string PAYS { get; set; }

		[DataMember]
		public string TELEPHONE { get; set; }

		[DataMember]
		public string FAX { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string EFFECT { get; set; }

		[DataMember]
		public string CAPITAL { get; set; }

		[DataMember]
		public string NUM_SOC { get; set; }

		[DataMember]
		public string NUM_ETAB { get; set; }

		[DataMember]
		public string INTA_COMM { get; set; }

		[DataMember]
		public string CODE_NAF { get; set; }

		[DataMember]
		public string CODE_GRP { get; set; }

		[DataMember]
		public string CODE_DEVI { get; set; }

		[DataMember]
		public string MINIFACT { get; set; }

		[DataMember]
		public string CODE_TRSP { get; set; }

		[DataMember]
		public string TYPE_TVA { get; set; }

		[DataMember]
		public string CODE_COND { get; set; }

		[DataMember]
		public string CODE_RGLT { get; set; }

		[DataMember]
		public string CODE_SEGMV { get; set; }

		[DataMember]
		public string ROLE_ADRLIVITV { get; set; }

		[DataMember]
		public string ADR_RGLT { get; set; }

		[DataMember]
		public string ADR_FACT { get; set; }

		[DataMember]
		public string ADR_LIVR { get; set; }

		[DataMember]
		public string STATUT { get; set; }

		[DataMember]
		public string PARTICULIER { get; set; }

		[DataMember]
		public string TVA_SUR_DEVIS { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

		[DataMember]
		public string ACTIF { get; set; }
	}

	[DataContract]
	public class ITEM50 : ITEMAvecProprietes
	{
		[DataMember]
		public string CODE_ETAB { get; set; }

		[DataMember]
		public string LIBE_ETAB { get; set; }

		[DataMember]
		public string ADRESSE1 { get; set; }

		[DataMember]
		public string ADRESSE2 { get; set; }

		[DataMember]
		public string ADRESSE3 { get; set; }

		[DataMember]
		public string CODEPOSTAL { get; set; }

		[DataMember]
		public string VILLE { get; set; }

		[DataMember]
		public string PAYS { get; set; }

		[DataMember]
		public string TELEPHONE { get; set; }

		[DataMember]
		public string FAX { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string EFFECT { get; set; }

		[DataMember]
		public string CAPITAL { get; set; }

		[DataMember]
		public string NUM_SOC { get; set; }

		[DataMember]
		public string NUM_ETAB { get; set; }

		[DataMember]
		public string INTA_COMM { get; set; }

		[DataMember]
		public string CODE_NAF { get; set; }

		[DataMember]
		public string CODE_GRP { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

		[DataMember]
		public string ACTIF { get; set; }
	}

	/// <summary>
	/// ITEM60 adds SOCIETE, CLIENT and CODE_DEVI to that shared block. They are plain strings, not
	/// nested ITEM50 or ITEM40 objects, so serializing an ITEM60 never pulls in another record.
	/// </summary>
	[DataContract]
	public class ITEM60 : ITEMAvecProprietes
	{
		[DataMember]
		public string CODE_ADRE { get; set; }

		[DataMember]
		public string LIBE_ADRE { get; set; }

		[DataMember]
		public string ADRESSE1 { get; set; }

		[DataMember]
		public string ADRESSE2 { get; set; }

		[DataMember]
		public string ADRESSE3 { get; set; }

		[DataMember]
		public string CODEPOSTAL { get; set; }

		[DataMember]
		public string VILLE { get; set; }

		[DataMember]
		public string PAYS { get; set; }

		[DataMember]
		public string TELEPHONE { get; set; }

		[DataMember]
		public string FAX { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string EFFECT { get; set; }

		[DataMember]
		public string CAPITAL { get; set; }

		[DataMember]
		public string NUM_SOC { get; set; }

		[DataMember]
		public string NUM_ETAB { get; set; }

		[DataMember]
		public string INTA_COMM { get; set; }

		[DataMember]
		public string CODE_NAF { get; set; }

		[DataMember]
		public string CODE_GRP { get; set; }

		[DataMember]
		public string SOCIETE { get; set; }

		[DataMember]
		public string CLIENT { get; set; }

		[DataMember]
		public string CODE_DEVI { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

		[DataMember]
		public string ACTIF { get; set; }
	}

	[DataContract]
	public class ITEM440 : ITEM
	{
		[DataMember]
		public string CODE_PARC { get; set; }

		[DataMember]
		public string CODE { get; set; }

		[DataMember]
		public string ACTIF { get; set; }

		[DataMember]
		public string LIBELLE { get; set; }

		[DataMember]
		public string NOTE { get; set; }

		[DataMember]
		public string CODE_BARRE { get; set; }

		[DataMember]
		public string REF_EXTERNE { get; set; }

		[DataMember]
		public string TYPE { get; set; }

		[DataMember]
		public string CODE_CPT { get; set; }

		[DataMember]
		public string COEFF_CM { get; set; }

		[DataMember]
		public string LIMITE { get; set; }

		[DataMember]
		public string EVOL_MOY { get; set; }

		[DataMember]
		public string PERIODE { get; set; }

		[DataMember]
		public string UNITE_CAL { get; set; }

		[DataMember]
		public string CALC_MTBF { get; set; }

		[DataMember]
		public string SUIVI_HISTO { get; set; }

		[DataMember]
		public string REMISE_MAG { get; set; }

		[DataMember]
		public string CODE_UNIT { get; set; }

		[DataMember]
		public string DECL_ACT { get; set; }

		[DataMember]
		public string OBLIGATOIRE { get; set; }

		/// <summary>
		/// VALEUR_NOMINALE, VALEUR_MINI, VALEUR_MAXI, VARIATION_PLUS and VARIATION_MOINS are
		/// unchecked strings. Nothing here keeps VALEUR_MINI at or below VALEUR_NOMINALE and
		/// VALEUR_MAXI, so a minimum of "50" with a maximum of "10" serializes without complaint.
		/// </summary>
		[DataMember]
		public string VALEUR_NOMINALE { get; set; }

		[DataMember]
		public string VALEUR_MINI { get; set; }

		[DataMember]
		public string VALEUR_MAXI { get; set; }

		[DataMember]
		public string VARIATION_PLUS { get; set; }

		[DataMember]
		public string VARIATION_MOINS { get; set; }

		[DataMember]
		public string CODE_TYPE_METROLOGIE { get; set; }
	}

	#endregion
}

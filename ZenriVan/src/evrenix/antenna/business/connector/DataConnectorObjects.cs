/*
 * Defines the serializable records that a connector exchanges: a result envelope, generic
 * documents, and a family of item record types. The envelope holds error flags, a message, an
 * event id, a duration and an output document. The non-generic TDOC holds a list typed as the ITEM
 * base, so the serializer resolves each element's concrete class through the KnownType list on
 * ITEM. TDOC<T> holds a typed list and derives its MESTYP from the item class name. Every item
 * member is a string marked DataMember, so these types impose no formats or value checks. The only
 * logic in the file is the MESTYP getter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    #region RESULTAT DE L'APPEL A LA FONCTION ExportObject
    /// <summary>
    /// Error and UnknownContract are separate flags, and nothing here ties them to Message or
    /// OutputData, so a caller has to check each one on its own.
    /// </summary>
    [DataContract]
    public class ConnectorServiceResult
    {
        [DataMember]
        public bool Error { get; set; }

        [DataMember]
        public bool UnknownContract { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string EventId { get; set; }

        /// <summary>
        /// The initializer runs only when the object is built with new. The DataContractSerializer
        /// creates instances without running constructors or initializers. A payload that lacks
        /// this member still gives zero, because zero is the default value of TimeSpan.
        /// </summary>
        [DataMember]
        public TimeSpan TimeSpan { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// This is null until it is set. It is the non-generic TDOC, so a reader sees its items as
        /// ITEM and must cast them to the concrete classes.
        /// </summary>
        [DataMember]
        public TDOC OutputData { get; set; }


    }
    #endregion

    #region TDOC
    /// <summary>
    /// DOCUMENT A USAGE GENERIQUE
    /// </summary>
    [DataContract]
    public class TDOC
    {
        /// <summary>
        /// "1" applies only to objects built with new. A deserialized document that lacks DIRECT
        /// holds null, because initializers do not run then. TDOC&lt;T&gt;.DIRECT has no default at
        /// all.
        /// </summary>
        [DataMember]
        public string DIRECT { get; set; } = "1";

        [DataMember]
        public string SERIAL { get; set; }

        /// <summary>
        /// Unlike TDOC&lt;T&gt;, this is a plain serialized value and is never derived from the
        /// item types in DATA, so the producer has to set it.
        /// </summary>
        [DataMember]
        public string MESTYP { get; set; }

        /// <summary>
        /// Each element is written with its runtime type. That type must appear in ITEM's KnownType
        /// list, or the DataContractSerializer throws instead of writing the document. After
        /// deserialization this can be null if the payload had no DATA element.
        /// </summary>
        [DataMember]
        public IList<ITEM> DATA { get; set; } = new List<ITEM>();
    }
    #endregion

    #region Base internal generic class for all tdocs
    /// <summary>
    /// Each item class gives a separate closed type, and each one gets its own contract name built
    /// from the type argument. So TDOC&lt;ITEM10&gt; and TDOC&lt;ITEM20&gt; are distinct contracts
    /// rather than one shape.
    /// </summary>
    [DataContract]
    public class TDOC<T> where T : ITEM
    {
        /// <summary>
        /// This has no default, unlike the "1" in the non-generic TDOC, so it stays null until
        /// assigned.
        /// </summary>
        [DataMember]
        public string DIRECT { get; set; }

        // Dans certains cas (NLA2), le MESTYP ne correspond pas forcement au nom de la classe, il faut alors pouvoir surcharger. 
        private string mesTyp;

        /// <summary>
        /// MESTYP has no DataMember attribute. In a DataContract class only marked members go on
        /// the wire, so neither the override nor the derived name is serialized. A deserialized
        /// TDOC&lt;T&gt; starts with a null override and so reports the derived name. Because it is
        /// virtual, a subclass can replace the derivation entirely.
        /// </summary>
        public virtual string MESTYP
        {
            get
            {
                if (mesTyp == null)
                {
                    // Every "ITEM" in the class name is removed. For example, T = ITEM120 gives
                    // "120", and T = ITEMAvecAttributs gives "AvecAttributs". Renaming an item
                    // class therefore changes the message type that documents report.
                    return typeof(T).Name.ToString().Replace("ITEM", "");
                }
                // Any non-null value set through the setter wins over the derived name. Assigning
                // null brings the derivation back.
                return mesTyp;
            }
            set { mesTyp = value; }
        }

        /// <summary>
        /// This is stored and serialized as given, and the class never derives or checks it.
        /// </summary>
        [DataMember]
        public string SERIAL { get; set; }

        /// <summary>
        /// The setter can replace the whole list, including with null, and the getter then returns
        /// null. A deserialized document lacking DATA also ends with null, since the initializer
        /// does not run.
        /// </summary>
        [DataMember]
        public IList<T> DATA { get; set; } = new List<T>();

    }

    // Only the types listed here are accepted where ITEM is the declared element type, as in
    // TDOC.DATA. Any new item class that must travel in such a list has to be added to this list
    // too.
    [DataContract]
    [KnownType(typeof(ITEM10))]
    [KnownType(typeof(ITEM20))]
    [KnownType(typeof(ITEM30))]
    [KnownType(typeof(ITEM40))]
    [KnownType(typeof(ITEM50))]
    [KnownType(typeof(ITEM60))]
    [KnownType(typeof(ITEM70))]
    [KnownType(typeof(ITEM80))]
    [KnownType(typeof(ITEM90))]
    [KnownType(typeof(ITEM101))]
    [KnownType(typeof(ITEM102))]
    [KnownType(typeof(ITEM110))]
    [KnownType(typeof(ITEM120))]
    [KnownType(typeof(ITEM130))]
    [KnownType(typeof(ITEM140))]
    [KnownType(typeof(ITEM150))]
    [KnownType(typeof(ITEM200))]
    [KnownType(typeof(ITEM210))]
    [KnownType(typeof(ITEM220))]
    [KnownType(typeof(ITEM230))]
    [KnownType(typeof(ITEM240))]
    [KnownType(typeof(ITEM245))]
    [KnownType(typeof(ITEM250))]
    [KnownType(typeof(ITEM260))]
    [KnownType(typeof(ITEM270))]
    [KnownType(typeof(ITEM280))]
    [KnownType(typeof(ITEM290))]
    [KnownType(typeof(ITEM300))]
    [KnownType(typeof(ITEM310))]
    [KnownType(typeof(ITEM320))]
    [KnownType(typeof(ITEM330))]
    [KnownType(typeof(ITEM335))]
    [KnownType(typeof(ITEM340))]
    [KnownType(typeof(ITEM345))]
    [KnownType(typeof(ITEM350))]
    [KnownType(typeof(ITEM420))]
    [KnownType(typeof(ITEM425))]
    [KnownType(typeof(ITEM430))]
    [KnownType(typeof(ITEM440))]
    [KnownType(typeof(ITEM450))]
    [KnownType(typeof(ITEM460))]
    [KnownType(typeof(ITEM470))]
    [KnownType(typeof(ITEM500))]
    [KnownType(typeof(ITEM510))]
    [KnownType(typeof(ITEM520))]
    [KnownType(typeof(ITEM530))]
    [KnownType(typeof(ITEM540))]
    [KnownType(typeof(ITEM550))]
    [KnownType(typeof(ITEM560))]
    [KnownType(typeof(ITEM570))]
    [KnownType(typeof(ITEM600))]
    [KnownType(typeof(ITEM610))]
    [KnownType(typeof(ITEM620))]
    [KnownType(typeof(ITEM630))]
    [KnownType(typeof(ITEM640))]
    [KnownType(typeof(ITEM700))]
    [KnownType(typeof(ITEM710))]
    [KnownType(typeof(ITEM720))]
    [KnownType(typeof(ITEM730))]
    [KnownType(typeof(ITEM740))]
    [KnownType(typeof(ITEM750))]
    [KnownType(typeof(ITEM800))]
    /// <summary>
    /// Base class for all tdoc items.
    /// </summary>
    public class ITEM
    {
        // The DataContractSerializer does not call this constructor when it reads items. Setup
        // placed here would run only for items created in code, not for received ones.
        public ITEM() { }
    }

    /// <summary>
    /// Classe de base pour les tdocs qui contiennent des propriétés.
    /// </summary>
    [DataContract]
    public class ITEMAvecProprietes : ITEM
    {
        /// <summary>
        /// New objects start with an empty list. Received objects get whatever the payload holds,
        /// which is null if the element is absent.
        /// </summary>
        [DataMember]
        public List<ITEMProprieteData> PROPRIETES { get; set; } = new List<ITEMProprieteData>();
    }

    /// <summary>
    /// Classe de base pour les tdocs qui contiennent des propriétés et des attributs.
    /// </summary>
    [DataContract]
    public class ITEMAvecAttributs: ITEMAvecProprietes
    {
        /// <summary>
        /// ATTRIBUTS is added on top of the inherited PROPRIETES. The serializer writes base class
        /// members before derived ones, so PROPRIETES comes first on the wire.
        /// </summary>
        [DataMember]
        public List<ITEMAttributData> ATTRIBUTS { get; set; } = new List<ITEMAttributData>();
    }
    #endregion

    #region ITEM AGENCE
    /// <summary>
    /// Every member is a string. With no Order set, the serializer writes members alphabetically:
    /// CLASSE, CODE, LIBELLE, NOTE, NUMORDRE, PARENT. That is not the declaration order. A
    /// TDOC&lt;ITEM10&gt; reports MESTYP "10".
    /// </summary>
    [DataContract]
    public class ITEM10 : ITEM
    {
        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string LIBELLE { get; set; }

        [DataMember]
        public string NOTE { get; set; }

        [DataMember]
        public string NUMORDRE { get; set; }

        [DataMember]
        public string CLASSE { get; set; }

        [DataMember]
        public string PARENT { get; set; }
    }
    #endregion

    #region ITEM SOCIETE
    /// <summary>
    /// Coordinates, capital, margins and flags such as ACTIF or PARTICULIER are all carried as
    /// strings. Number, date and flag formats are therefore agreed between the two ends, not
    /// enforced by this type.
    /// </summary>
    [DataContract]
    public class ITEM20 : ITEM
    {
        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string NOM { get; set; }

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
        public string LATITUDE { get; set; }

        [DataMember]
        public string LONGITUDE { get; set; }

        [DataMember]
        public string NOTE_QUAL { get; set; }

        [DataMember]
        public string ACTIF { get; set; }

        [DataMember]
        public string NOTE1 { get; set; }

        [DataMember]
        public string NOTE2 { get; set; }

        [DataMember]
        public string EFFECT { get; set; }

        [DataMember]
        public string CAPITAL { get; set; }

        [DataMember]
        public string DEVI_CAP  { get; set; }

        [DataMember]
        public string NUM_SOC  { get; set; }

        [DataMember]
        public string NUM_ETAB  { get; set; }

        [DataMember]
        public string INTA_COMM  { get; set; }

        [DataMember]
        public string CODE_NAF  { get; set; }

        [DataMember]
        public string CODE_GRP  { get; set; }

        [DataMember]
        public string CODE_DEVI  { get; set; }

        [DataMember]
        public string CODE_SEGMV  { get; set; }

        [DataMember]
        public string MARGE_MO  { get; set; }

        [DataMember]
        public string MARGE_PIE  { get; set; }

        [DataMember]
        public string PARTICULIER  { get; set; }

        [DataMember]
        public string RECUP_TVA  { get; set; }

        [DataMember]
        public string CODE_ORIG  { get; set; }

        [DataMember]
        public string STATUT  { get; set; }

        [DataMember]
        public string TYPE_TVA  { get; set; }

        [DataMember]
        public string CODE_COND  { get; set; }

        [DataMember]
        public string CODE_RGLT  { get; set; }

        [DataMember]
        public string REF_EXTERNE  { get; set; }
    }
    #endregion

    #region ITEM ETABLISSEMENT
    /// <summary>
    /// This type has the same members in the same order as ITEM20, but it is a separate class. A
    /// member added to one does not reach the other. TDOC&lt;T&gt; reports "30" here and "20"
    /// there.
    /// </summary>
    [DataContract]
    public class ITEM30 : ITEM
    {
        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string NOM { get; set; }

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
        public string LATITUDE { get; set; }

        [DataMember]
        public string LONGITUDE { get; set; }

        [DataMember]
        public string NOTE_QUAL { get; set; }

        [DataMember]
        public string ACTIF { get; set; }

        [DataMember]
        public string NOTE1 { get; set; }

        [DataMember]
        public string NOTE2 { get; set; }

        [DataMember]
        public string EFFECT { get; set; }

        [DataMember]
        public string CAPITAL { get; set; }

        [DataMember]
        public string DEVI_CAP { get; set; }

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
        public string CODE_SEGMV { get; set; }

        [DataMember]
        public string MARGE_MO { get; set; }

        [DataMember]
        public string MARGE_PIE { get; set; }

        [DataMember]
        public string PARTICULIER { get; set; }

        [DataMember]
        public string RECUP_TVA { get; set; }

        [DataMember]
        public string CODE_ORIG { get; set; }

        [DataMember]
        public string STATUT { get; set; }

        [DataMember]
        public string TYPE_TVA { get; set; }

        [DataMember]
        public string CODE_COND { get; set; }

        [DataMember]
        public string CODE_RGLT { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
    #endregion

    #region ITEM SECTION
    /// <summary>
    /// Every member is a string with no default. A TDOC&lt;ITEM80&gt; reports MESTYP "80".
    /// </summary>
    [DataContract]
    public class ITEM80 : ITEM
    {
        [DataMember]
        public string CODE_SECT { get; set; }

        [DataMember]
        public string CODE_ETAB { get; set; }

        [DataMember]
        public string CODE_RESP { get; set; }

        [DataMember]
        public string AUTO { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
    #endregion

    #region ITEM SECTION
    /// <summary>
    /// Null strings are written as nil elements, because no member in this file sets
    /// EmitDefaultValue to false. An absent member and a null member therefore read back the same.
    /// </summary>
    [DataContract]
    public class ITEM90 : ITEM
    {
        [DataMember]
        public string CODE_ETAB { get; set; }

        [DataMember]
        public string CODE_SECTACT { get; set; }

        [DataMember]
        public string CODE_SOUSSECTACT { get; set; }
    }
    #endregion

    #region ITEM RATTACHEMENT
    /// <summary>
    /// DATE_PER is a string, so this type fixes no date format. PRINCIPALE and NIVEAU are likewise
    /// left unparsed.
    /// </summary>
    [DataContract]
    public class ITEM120 : ITEM
    {
        [DataMember]
        public string CODE_PERS { get; set; }

        [DataMember]
        public string CODE_COMP { get; set; }

        [DataMember]
        public string PRINCIPALE { get; set; }

        [DataMember]
        public string DATE_PER { get; set; }

        [DataMember]
        public string NIVEAU { get; set; }
    }
    #endregion

    #region ITEM PROPRIETES
    /// <summary>
    /// Members such as FORMAT and GESTION_DATE are free strings. Any meaning they carry is applied
    /// by whatever reads these items, not here.
    /// </summary>
    [DataContract]
    public class ITEM130 : ITEM
    {
        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string LIBELLE { get; set; }

        [DataMember]
        public string FORMAT { get; set; }

        [DataMember]
        public string NOTE { get; set; }

        [DataMember]
        public string GESTION_DATE { get; set; }

        [DataMember]
        public string TYPE_PROPRIETE { get; set; }

        [DataMember]
        public string UNITE_TECHNIQUE { get; set; }

        [DataMember]
        public string CATEGORIE_PROPRIETE { get; set; }

        [DataMember]
        public string NATURE_RELEVE { get; set; }
    }
    #endregion

    #region ITEM ATTRIBUTS
    /// <summary>
    /// The many flag-like members, such as VISIBLE, OBLIGATOIRE and LECTURE_SEULE, are strings, so
    /// this type does not limit them to any value set.
    /// </summary>
    [DataContract]
    public class ITEM140 : ITEM
    {
        [DataMember]
        public string CODE_ATTRIBUT { get; set; }

        [DataMember]
        public string ENTITE { get; set; }

        [DataMember]
        public string NUMERO_ORDRE { get; set; }

        [DataMember]
        public string ORIGINE_HERITAGE { get; set; }

        [DataMember]
        public string CODE_FAMILLE { get; set; }

        [DataMember]
        public string NATURE_TYPEMAINT { get; set; }

        [DataMember]
        public string TYPE_PARC { get; set; }

        [DataMember]
        public string TYPE_ELEMENT_RESEAU { get; set; }

        [DataMember]
        public string TYPE_LIGNE_AT { get; set; }

        [DataMember]
        public string ETABLISSEMENT1 { get; set; }

        [DataMember]
        public string ETABLISSEMENT2 { get; set; }

        [DataMember]
        public string VISIBLE { get; set; }

        [DataMember]
        public string HERITAGE_AMONT { get; set; }

        [DataMember]
        public string TOUJOURS_HERITER { get; set; }

        [DataMember]
        public string LECTURE_SEULE { get; set; }

        [DataMember]
        public string OBLIGATOIRE { get; set; }

        [DataMember]
        public string DUPLIQUER { get; set; }

        [DataMember]
        public string VU_EVRENIX_TOUCH { get; set; }

        [DataMember]
        public string VISIBLE_LISTE { get; set; }

        [DataMember]
        public string HERITAGE_AVAL { get; set; }

        [DataMember]
        public string TOUJOURS_MODIFIABLE { get; set; }
    }
    #endregion

    #region ITEM NATURE_TYPEMAINT
    /// <summary>
    /// A TDOC&lt;ITEM150&gt; reports MESTYP "150", and its six members are serialized
    /// alphabetically starting with ACTIF.
    /// </summary>
    [DataContract]
    public class ITEM150 : ITEM
    {
        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string LIBELLE { get; set; }

        [DataMember]
        public string TYPE { get; set; }

        [DataMember]
        public string NOTE { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }

        [DataMember]
        public string ACTIF { get; set; }
    }
    #endregion

    #region ITEM FAMILLES/SOUS-FAMILLES
    /// <summary>
    /// Unlike the other item types, most member names here are mixed case. Contract names equal the
    /// property names and are case-sensitive, so an element named NIVEAU would not fill Niveau.
    /// </summary>
    [DataContract]
    public class ITEM200 : ITEM
    {
        [DataMember]
        public string Niveau { get; set; }

        [DataMember]
        public string Pere { get; set; }

        [DataMember]
        public string Libelle { get; set; }

        [DataMember]
        public string Appellation { get; set; }

        [DataMember]
        public string NumOrdre { get; set; }

        [DataMember]
        public string TypeFamille { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }

        [DataMember]
        public string ACTIF { get; set; }
    }
    #endregion

    #region ITEM fabricant
    /// <summary>
    /// This type shares many members with ITEM20 but uses CODE_FAB and LIBE_FAB in place of CODE
    /// and NOM, and it has a single NOTE. A mapping copied from ITEM20 has to account for that.
    /// </summary>
    [DataContract]
    public class ITEM210 : ITEM
    {
        [DataMember]
        public string CODE_FAB { get; set; }

        [DataMember]
        public string LIBE_FAB { get; set; }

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
        public string REF_EXTERNE { get; set; }

        [DataMember]
        public string ACTIF { get; set; }
    }
    #endregion

    #region ITEM articles ADM
    /// <summary>
    /// Account and VAT members are strings keyed by CODE_ARTI and CODE_ETAB. The type does not
    /// enforce that this pair is unique across a DATA list.
    /// </summary>
    [DataContract]
    public class ITEM250 : ITEM
    {
        [DataMember]
        public string CODE_ARTI { get; set; }

        [DataMember]
        public string CODE_ETAB { get; set; }

        [DataMember]
        public string CPT_CHARG { get; set; }

        [DataMember]
        public string CPT_PROD { get; set; }

        [DataMember]
        public string TVA_COL { get; set; }

        [DataMember]
        public string TVA_PAYE { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }

        
    }
    #endregion

    #region ITEM articles Mag
    /// <summary>
    /// PUMP and QTE_STOCK are numeric-looking values carried as strings, so decimal separators and
    /// precision are left to the producer.
    /// </summary>
    [DataContract]
    public class ITEM260 : ITEM
    {
        [DataMember]
        public string CODE_MAG { get; set; }

        [DataMember]
        public string CODE_ARTI { get; set; }

        [DataMember]
        public string PUMP { get; set; }

        [DataMember]
        public string QTE_STOCK { get; set; }

        [DataMember]
        public string EMPLAC { get; set; }

        [DataMember]
        public string NOTE { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }

        [DataMember]
        public string ACTIF { get; set; }
    }
    #endregion

    #region ITEM Four Ref
    /// <summary>
    /// PRIX, REMISE and COEF_CONV are strings. Any arithmetic on them first needs parsing, with
    /// formats agreed outside this type.
    /// </summary>
    [DataContract]
    public class ITEM270 : ITEM
    {
        [DataMember]
        public string CODE_ARTI { get; set; }

        [DataMember]
        public string CODE_FOUR { get; set; }

        [DataMember]
        public string REFE_FOUR { get; set; }

        [DataMember]
        public string FOUR_PREF { get; set; }

        [DataMember]
        public string DELAI { get; set; }

        [DataMember]
        public string PRIX { get; set; }

        [DataMember]
        public string CODE_UNIT { get; set; }

        [DataMember]
        public string COEF_CONV { get; set; }

        [DataMember]
        public string REMISE { get; set; }

        [DataMember]
        public string DATE_VALI { get; set; }

        [DataMember]
        public string QTE_COND { get; set; }

        [DataMember]
        public string CODE_AXE { get; set; }

        [DataMember]
        public string CODE_SITE { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }

        [DataMember]
        public string CODE_CONTRAT { get; set; }
    }
    #endregion

    #region ITEM nomenclature SIGIES
    /// <summary>
    /// This has the same pricing members as ITEM290 except for the key, which is CODE_SIGES here
    /// and CODE_CLIE there.
    /// </summary>
    [DataContract]
    public class ITEM280 : ITEM
    {
        [DataMember]
        public string CODE_ARTI { get; set; }

        [DataMember]
        public string CODE_SIGES { get; set; }

        [DataMember]
        public string DELAI { get; set; }

        [DataMember]
        public string PRIX { get; set; }

        [DataMember]
        public string CODE_UNIT { get; set; }

        [DataMember]
        public string REMISE { get; set; }

        [DataMember]
        public string DATE_VALI { get; set; }

        [DataMember]
        public string CODE_SITE { get; set; }

        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
    #endregion

    #region ITEM Vente
    /// <summary>
    /// This is the last item type defined here. Like the others, it must be listed on ITEM to
    /// travel inside a non-generic TDOC.
    /// </summary>
    [DataContract]
    public class ITEM290 : ITEM
    {
        [DataMember]
        public string CODE_ARTI { get; set; }

        [DataMember]
        public string CODE_CLIE { get; set; }

        [DataMember]
        public string DELAI { get; set; }

        [DataMember]
        public string PRIX { get; set; }

        [DataMember]
        public string CODE_UNIT { get; set; }

        [DataMember]
        public string REMISE { get; set; }

        [DataMember]
        public string DATE_VALI { get; set; }

        [DataMember]
        public string CODE_SITE { get; set; }

        [DataMember]
        public string CODE_CONTRAT { get; set; }
    }
    #endregion
}

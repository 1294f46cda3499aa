/*
 * Gives each class of code lists a typed value, SCodeClasse, instead of a bare string, while still
 * converting to string wherever a string is needed. A value holds only its code text. Equality,
 * hashing and ToString all work from that text, so two values built separately behave as the same
 * key in dictionaries, sets and comparisons. No instance is cached or shared, so no state passes
 * between callers.
 */
using System;

namespace data
{
    /// <summary>
    /// Value type wrapping the class code of a CodeLibelle list (CodeLibelle.ClasseId). Each
    /// static property builds a fresh instance, and equality compares Code only. The code is the
    /// property name without its CL_ prefix.
    /// </summary>
    public struct SCodeClasse
    {
        #region Propriétés représentant chaque classe de code

        /// <summary>
        /// These are properties rather than constants, so they cannot be case labels in a switch;
        /// compare them with == or Equals instead. The text in each one is compared exactly and
        /// with case, so it has to match the stored class id letter for letter.
        /// </summary>
        public static SCodeClasse CL_CATEGORIE_EVT { get { return new SCodeClasse("CATEGORIE_EVT"); } }
        public static SCodeClasse CL_CATEGORIE_PROP { get { return new SCodeClasse("CATEGORIE_PROP"); } }
        public static SCodeClasse CL_CIVILITE { get { return new SCodeClasse("CIVILITE"); } }
        public static SCodeClasse CL_CODE_NAF { get { return new SCodeClasse("CODE_NAF"); } }
        public static SCodeClasse CL_COMBIENTIEME { get { return new SCodeClasse("COMBIENTIEME"); } }
        public static SCodeClasse CL_CONDITION_MSG_AUTO { get { return new SCodeClasse("CONDITION_MSG_AUTO"); } }
        public static SCodeClasse CL_CRITICITE { get { return new SCodeClasse("CRITICITE"); } }
        public static SCodeClasse CL_DATE_ACHATVENTE_FCTA { get { return new SCodeClasse("DATE_ACHATVENTE_FCTA"); } }
        public static SCodeClasse CL_DATE_COMPTA_FCTA { get { return new SCodeClasse("DATE_COMPTA_FCTA"); } }
        public static SCodeClasse CL_DEST_MSG_AUTO { get { return new SCodeClasse("DEST_MSG_AUTO"); } }
        public static SCodeClasse CL_DIAG_CAUSE { get { return new SCodeClasse("DIAG_CAUSE"); } }
        public static SCodeClasse CL_DIAG_REMEDE { get { return new SCodeClasse("DIAG_REMEDE"); } }
        public static SCodeClasse CL_DIAG_SYMPTOME { get { return new SCodeClasse("DIAG_SYMPTOME"); } }
        public static SCodeClasse CL_ENTITE_ALRT_CONSIGNE { get { return new SCodeClasse("ENTITE_ALRT_CONSIGNE"); } }
        public static SCodeClasse CL_ENTITE_AVEC_PROP { get { return new SCodeClasse("ENTITE_AVEC_PROP"); } }
        public static SCodeClasse CL_ENTITE_AVEC_TERME { get { return new SCodeClasse("ENTITE_AVEC_TERME"); } }
        public static SCodeClasse CL_ENTITE_MSG_AUTO { get { return new SCodeClasse("ENTITE_MSG_AUTO"); } }
        public static SCodeClasse CL_ENTITE_REF_MSG { get { return new SCodeClasse("ENTITE_REF_MSG"); } }
        public static SCodeClasse CL_ENTITE_REF_PROP { get { return new SCodeClasse("ENTITE_REF_PROP"); } }
        public static SCodeClasse CL_ETAT_INVENTAIRE { get { return new SCodeClasse("ETAT_INVENTAIRE"); } }
        public static SCodeClasse CL_EVT_MSG_AUTO { get { return new SCodeClasse("EVT_MSG_AUTO"); } }
        public static SCodeClasse CL_GRANDEUR_PHYSIQUE { get { return new SCodeClasse("GRANDEUR_PHYSIQUE"); } }
        public static SCodeClasse CL_HERITAGE_FICHIER { get { return new SCodeClasse("HERITAGE_FICHIER"); } }
        public static SCodeClasse CL_INCOTERM { get { return new SCodeClasse("INCOTERM"); } }
        public static SCodeClasse CL_JOURS_SEMAINE { get { return new SCodeClasse("JOURS_SEMAINE"); } }
        public static SCodeClasse CL_LOGIQUE_CPTR_OM { get { return new SCodeClasse("LOGIQUE_CPTR_OM"); } }
        public static SCodeClasse CL_METRIQUE_PARC { get { return new SCodeClasse("METRIQUE_PARC"); } }
        public static SCodeClasse CL_MODE_EXPEDITION { get { return new SCodeClasse("MODE_EXPEDITION"); } }
        public static SCodeClasse CL_MODE_REAPPRO { get { return new SCodeClasse("MODE_REAPPRO"); } }
        public static SCodeClasse CL_MODE_REGLEMENT { get { return new SCodeClasse("MODE_REGLEMENT"); } }
        public static SCodeClasse CL_MODE_SAISIE_MONTANT { get { return new SCodeClasse("MODE_SAISIE_MONTANT"); } }
        public static SCodeClasse CL_MOIS { get { return new SCodeClasse("MOIS"); } }
        public static SCodeClasse CL_MOYEN_SEUIL_FILTRE { get { return new SCodeClasse("MOYEN_SEUIL_FILTRE"); } }
        public static SCodeClasse CL_NATURE { get { return new SCodeClasse("NATURE"); } }
        public static SCodeClasse CL_NIVEAU_EVT { get { return new SCodeClasse("NIVEAU_EVT"); } }
        public static SCodeClasse CL_NIVEAU_MAINTENANCE { get { return new SCodeClasse("NIVEAU_MAINTENANCE"); } }
        public static SCodeClasse CL_NIVEAU_SEUIL_FILTRE { get { return new SCodeClasse("NIVEAU_SEUIL_FILTRE"); } }
        public static SCodeClasse CL_NON_REALIS_TACHE { get { return new SCodeClasse("NON_REALIS_TACHE"); } }
        public static SCodeClasse CL_NUMERO_FACT_EXTERNE { get { return new SCodeClasse("NUMERO_FACT_EXTERNE"); } }
        public static SCodeClasse CL_ORDONNANCEMENT_FILS { get { return new SCodeClasse("ORDONNANCEMENT_FILS"); } }
        public static SCodeClasse CL_ORIGINE_CONSIGNE_ITV { get { return new SCodeClasse("ORIGINE_CONSIGNE_ITV"); } }
        public static SCodeClasse CL_ORIGINE_DA { get { return new SCodeClasse("ORIGINE_DA"); } }
        public static SCodeClasse CL_ORIGINE_DP { get { return new SCodeClasse("ORIGINE_DP"); } }
        public static SCodeClasse CL_ORIGINE_DSM { get { return new SCodeClasse("ORIGINE_DSM"); } }
        public static SCodeClasse CL_ORIGINE_HERITAGE { get { return new SCodeClasse("ORIGINE_HERITAGE"); } }
        public static SCodeClasse CL_PREF_IMPR_AUTO { get { return new SCodeClasse("PREF_IMPR_AUTO"); } }
        public static SCodeClasse CL_PRIORITE_ITV { get { return new SCodeClasse("PRIORITE_ITV"); } }
        public static SCodeClasse CL_PROFIL { get { return new SCodeClasse("PROFIL"); } }
        public static SCodeClasse CL_REFUS_DEVIS { get { return new SCodeClasse("REFUS_DEVIS"); } }
        public static SCodeClasse CL_ROLE_ETAB { get { return new SCodeClasse("ROLE_ETAB"); } }
        public static SCodeClasse CL_ROLE_MSG { get { return new SCodeClasse("ROLE_MSG"); } }
        public static SCodeClasse CL_ROLE_USAGER_PARC { get { return new SCodeClasse("ROLE_USAGER_PARC"); } }
        public static SCodeClasse CL_SEGMENT_ACHAT_OBLIGATOIRE { get { return new SCodeClasse("SEGMENT_ACHAT_OBLIGATOIRE"); } }
        public static SCodeClasse CL_SENS_MOUVEMENT { get { return new SCodeClasse("SENS_MOUVEMENT"); } }
        public static SCodeClasse CL_SERVICE_EQUIPE { get { return new SCodeClasse("SERVICE_EQUIPE"); } }
        public static SCodeClasse CL_SITUATION_ARTICLE { get { return new SCodeClasse("SITUATION_ARTICLE"); } }
        public static SCodeClasse CL_SOURCE_REAPPRO { get { return new SCodeClasse("SOURCE_REAPPRO"); } }
        public static SCodeClasse CL_SPECIALITE { get { return new SCodeClasse("SPECIALITE"); } }
        public static SCodeClasse CL_STOCK_NEGATIF_AUTORISE { get { return new SCodeClasse("STOCK_NEGATIF_AUTORISE"); } }
        public static SCodeClasse CL_SUB_TYPE_COMPTEUR { get { return new SCodeClasse("SUB_TYPE_COMPTEUR"); } }
        public static SCodeClasse CL_SUB_TYPE_MAINTENANCE { get { return new SCodeClasse("SUB_TYPE_MAINTENANCE"); } }
        public static SCodeClasse CL_TYPE_ACHAT_VENTE { get { return new SCodeClasse("TYPE_ACHAT_VENTE"); } }
        public static SCodeClasse CL_TYPE_ACTIVITE { get { return new SCodeClasse("TYPE_ACTIVITE"); } }
        public static SCodeClasse CL_TYPE_ACTIV_CONSIGNE { get { return new SCodeClasse("TYPE_ACTIV_CONSIGNE"); } }
        public static SCodeClasse CL_TYPE_ARTICLE { get { return new SCodeClasse("TYPE_ARTICLE"); } }
        public static SCodeClasse CL_TYPE_ASTREINTE { get { return new SCodeClasse("TYPE_ASTREINTE"); } }
        public static SCodeClasse CL_TYPE_COMMENTAIRE { get { return new SCodeClasse("TYPE_COMMENTAIRE"); } }
        public static SCodeClasse CL_TYPE_COMPTE { get { return new SCodeClasse("TYPE_COMPTE"); } }
        public static SCodeClasse CL_TYPE_COMPTEUR { get { return new SCodeClasse("TYPE_COMPTEUR"); } }
        public static SCodeClasse CL_TYPE_CONSIGNE { get { return new SCodeClasse("TYPE_CONSIGNE"); } }
        public static SCodeClasse CL_TYPE_CONTRAT { get { return new SCodeClasse("TYPE_CONTRAT"); } }
        public static SCodeClasse CL_TYPE_COULEUR_PLANNING { get { return new SCodeClasse("TYPE_COULEUR_PLANNING"); } }
        public static SCodeClasse CL_TYPE_CRENEAU_HORAIRE { get { return new SCodeClasse("TYPE_CRENEAU_HORAIRE"); } }
        public static SCodeClasse CL_TYPE_DECLENCHEMENT { get { return new SCodeClasse("TYPE_DECLENCHEMENT"); } }
        public static SCodeClasse CL_TYPE_DEVIS { get { return new SCodeClasse("TYPE_DEVIS"); } }
        public static SCodeClasse CL_TYPE_DIAG { get { return new SCodeClasse("TYPE_DIAG"); } }
        public static SCodeClasse CL_TYPE_DOC { get { return new SCodeClasse("TYPE_DOC"); } }
        public static SCodeClasse CL_TYPE_DROIT { get { return new SCodeClasse("TYPE_DROIT"); } }
        public static SCodeClasse CL_TYPE_ECHEANCE { get { return new SCodeClasse("TYPE_ECHEANCE"); } }
        public static SCodeClasse CL_TYPE_ELEMENT_PARC { get { return new SCodeClasse("TYPE_ELEMENT_PARC"); } }
        public static SCodeClasse CL_TYPE_ELEMENT_PAYE { get { return new SCodeClasse("TYPE_ELEMENT_PAYE"); } }
        public static SCodeClasse CL_TYPE_ELT_RESEAU { get { return new SCodeClasse("TYPE_ELT_RESEAU"); } }
        public static SCodeClasse CL_TYPE_FLUX_MSG { get { return new SCodeClasse("TYPE_FLUX_MSG"); } }
        public static SCodeClasse CL_TYPE_INTERVENTION { get { return new SCodeClasse("TYPE_INTERVENTION"); } }
        public static SCodeClasse CL_TYPE_LDEVIS { get { return new SCodeClasse("TYPE_LDEVIS"); } }
        public static SCodeClasse CL_TYPE_MAINTENANCE { get { return new SCodeClasse("TYPE_MAINTENANCE"); } }
        public static SCodeClasse CL_TYPE_MODIFICATION { get { return new SCodeClasse("TYPE_MODIFICATION"); } }
        public static SCodeClasse CL_TYPE_MOUVEMENT { get { return new SCodeClasse("TYPE_MOUVEMENT"); } }
        public static SCodeClasse CL_TYPE_MOUV_VENTE { get { return new SCodeClasse("TYPE_MOUV_VENTE"); } }
        public static SCodeClasse CL_TYPE_MSG { get { return new SCodeClasse("TYPE_MSG"); } }
        public static SCodeClasse CL_TYPE_OPERATION { get { return new SCodeClasse("TYPE_OPERATION"); } }
        public static SCodeClasse CL_TYPE_PERSPECTIVE { get { return new SCodeClasse("TYPE_PERSPECTIVE"); } }
        public static SCodeClasse CL_TYPE_POSITION { get { return new SCodeClasse("TYPE_POSITION"); } }
        public static SCodeClasse CL_TYPE_PROD_RESEAU { get { return new SCodeClasse("TYPE_PROD_RESEAU"); } }
        public static SCodeClasse CL_TYPE_PROP { get { return new SCodeClasse("TYPE_PROP"); } }
        public static SCodeClasse CL_TYPE_PROPOSITION { get { return new SCodeClasse("TYPE_PROPOSITION"); } }
        public static SCodeClasse CL_TYPE_RAPPORT_RELEVE { get { return new SCodeClasse("TYPE_RAPPORT_RELEVE"); } }
        public static SCodeClasse CL_TYPE_RESSOURCE_OM { get { return new SCodeClasse("TYPE_RESSOURCE_OM"); } }
        public static SCodeClasse CL_TYPE_SECTION { get { return new SCodeClasse("TYPE_SECTION"); } }
        public static SCodeClasse CL_TYPE_TACHE { get { return new SCodeClasse("TYPE_TACHE"); } }
        public static SCodeClasse CL_TYPE_TVA { get { return new SCodeClasse("TYPE_TVA"); } }
        public static SCodeClasse CL_UNITE_CALENDAIRE { get { return new SCodeClasse("UNITE_CALENDAIRE"); } }
        public static SCodeClasse CL_UNITE_COMPTEUR { get { return new SCodeClasse("UNITE_COMPTEUR"); } }
        public static SCodeClasse CL_UNITE_NORMALISEE { get { return new SCodeClasse("UNITE_NORMALISEE"); } }
        public static SCodeClasse CL_UNITE_TECH { get { return new SCodeClasse("UNITE_TECH"); } }

        #endregion

        /// <summary>
        /// Null in default(SCodeClasse) and in an array of SCodeClasse that has not been filled,
        /// since the struct then never runs its constructor. Only the constructor assigns it, so a
        /// value never changes once built.
        /// </summary>
        string _code;

        /// <summary>
        /// May be null for a default value. It is also what the implicit string conversion returns,
        /// so a default value becomes a null string where a string is expected.
        /// </summary>
        public string Code { get { return _code; } }

        /// <summary>
        /// Accepts any text, including null or a code that none of the properties above uses,
        /// without checking. A value built here compares equal to a listed property whenever the
        /// texts match exactly, e.g. new SCodeClasse("MOIS") == CL_MOIS.
        /// </summary>
        public SCodeClasse(string s)
        {
            _code = s;
        }

        /// <summary>
        /// Returns the raw code, so string interpolation and concatenation show the code itself,
        /// e.g. "CIVILITE" for CL_CIVILITE, and nothing for a default value.
        /// </summary>
        public override string ToString()
        {
            return _code;
        }

        /// <summary>
        /// Lets a class be used where a string is expected (ClasseId comparisons, "classe#code" ids).
        /// </summary>
        public static implicit operator string(SCodeClasse m)
        { return m.Code; }

        /// <summary>
        /// Used when the value is boxed, as in object-keyed collections or non-generic containers.
        /// An argument of any other type gives false, even a plain string with the same text,
        /// although == against a string converts this value to string and then compares equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (!(obj is SCodeClasse))
                return false;
            // The unboxed copy goes through the == operator below, so Equals and == can never
            // disagree.
            return this == (SCodeClasse)obj;
        }

        /// <summary>
        /// Compares the codes with string equality, which is ordinal and case-sensitive, so "mois"
        /// and "MOIS" differ. Two default values, both holding null, are equal, while a default
        /// value never equals one that has a code.
        /// </summary>
        public static bool operator ==(SCodeClasse a, SCodeClasse b)
        {
            return a.Code == b.Code;
        }

        /// <summary>
        /// Defined as the negation of == so the two operators always agree, as C# requires them to
        /// be declared in pairs.
        /// </summary>
        public static bool operator !=(SCodeClasse a, SCodeClasse b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Derived from the code text alone, so values that are equal under == always have the same
        /// hash. This keeps Dictionary and HashSet lookups working even though each property builds
        /// a new instance. A null code hashes to 0, so a default value can also serve as a key
        /// without throwing.
        /// </summary>
        public override int GetHashCode()
        {
            return _code == null ? 0 : _code.GetHashCode();
        }
    }
}

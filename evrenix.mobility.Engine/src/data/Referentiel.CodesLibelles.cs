/*
 * Gives named access to fixed reference codes for many code classes, one nested group per class
 * under Referentiel.CCodeLibelle. Each group has Code properties that return literal strings and
 * Obj properties that turn one of those strings into a dao.CodeLibelle record. An Obj getter reads
 * its matching Code property on the same instance and hands it, with the Code of one SCodeClasse
 * entry fixed for the whole group, to CodeLibelleHelper.GetObject, which performs the fetch. The
 * groups hold no fields, so all instances behave alike, and each literal must equal a code held in
 * the reference data.
 */
namespace data;

public partial class Referentiel
{
    public partial class CCodeLibelle
    {
        public partial class CStockNegatifAutorise
        {
            /// <summary>
            /// Every Obj property calls CodeLibelleHelper.GetObject on each read, and nothing is
            /// cached in this class. Callers that need the record several times should read it once
            /// and keep it.
            /// </summary>
            public dao.CodeLibelle ObjOui
            {
                get
                {
                    // The lookup key is the pair (class code, value code). The same value string
                    // under another class code gives a different record.
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_STOCK_NEGATIF_AUTORISE.Code, this.CodeOui));
                }
            }
            /// <summary>
            /// ObjNon reads CodeNon from this instance and sends it with the
            /// CL_STOCK_NEGATIF_AUTORISE class code, so changing the value of CodeNon changes this
            /// lookup with it.
            /// </summary>
            public dao.CodeLibelle ObjNon
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_STOCK_NEGATIF_AUTORISE.Code, this.CodeNon));
                }
            }
            /// <summary>
            /// ObjAvertissement is the third lookup of the group; reading ObjOui, ObjNon and
            /// ObjAvertissement one after another makes three separate calls to
            /// CodeLibelleHelper.GetObject.
            /// </summary>
            public dao.CodeLibelle ObjAvertissement
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_STOCK_NEGATIF_AUTORISE.Code, this.CodeAvertissement));
                }
            }
        }

        /// <summary>
        /// Codes for how an external invoice number is built. Each code is matched against records
        /// of class CL_NUMERO_FACT_EXTERNE, so changing a string here stops its Obj property from
        /// finding the stored record.
        /// </summary>
        public class CGenerationNumeroFactureExterne
        {
            /// <summary>
            /// Because the constructor is internal, only this assembly can create the group.
            /// Outside code reaches it through whatever instance the assembly exposes.
            /// </summary>
            internal CGenerationNumeroFactureExterne()
            {
            }

            /// <summary>
            /// C# interns string literals, so every read of CodeChrono returns the same "CHRONO"
            /// instance, and both == and Equals match it.
            /// </summary>
            public string CodeChrono
            {
                get
                {
                    return ("CHRONO");
                }
            }
            /// <summary>
            /// Of the three properties returning "ANNUM", only a change to this literal also
            /// changes the lookup made by ObjAnneeChrono, because that getter reads CodeAnneeChrono
            /// and no other.
            /// </summary>
            public string CodeAnneeChrono
            {
                get
                {
                    return ("ANNUM");
                }
            }
            /// <summary>
            /// CodeAnneeChrono, CodeAnneeResponsableChrono and CodeAnneeConstChrono all return
            /// "ANNUM". A stored value of "ANNUM" therefore matches all three, and code that
            /// compares against them cannot tell which one was meant.
            /// </summary>
            public string CodeAnneeResponsableChrono
            {
                get
                {
                    return ("ANNUM");
                }
            }
            /// <summary>
            /// Changing only one of the three "ANNUM" literals would send that property's Obj
            /// lookup to a different code while the other two stayed on "ANNUM".
            /// </summary>
            public string CodeAnneeConstChrono
            {
                get
                {
                    return ("ANNUM");
                }
            }
            /// <summary>
            /// "ANSITENUM" is a separate code, so ObjAnneeSiteChrono can reach a record that
            /// differs from the one the three "ANNUM" lookups share.
            /// </summary>
            public string CodeAnneeSiteChrono
            {
                get
                {
                    return ("ANSITENUM");
                }
            }
            public string CodeSpecifique
            {
                get
                {
                    return ("SPECIFIQUE");
                }
            }
            /// <summary>
            /// CodeVide returns the word "VIDE" as stored text; ObjVide looks up exactly this
            /// string under CL_NUMERO_FACT_EXTERNE.
            /// </summary>
            public string CodeVide
            {
                get
                {
                    return ("VIDE");
                }
            }
            /// <summary>
            /// Traced: ObjChrono calls GetObject(CL_NUMERO_FACT_EXTERNE.Code, "CHRONO"); reading
            /// ObjAnneeChrono right after makes a second, independent call with "ANNUM".
            /// </summary>
            public dao.CodeLibelle ObjChrono
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NUMERO_FACT_EXTERNE.Code, this.CodeChrono));
                }
            }
            public dao.CodeLibelle ObjAnneeChrono
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NUMERO_FACT_EXTERNE.Code, this.CodeAnneeChrono));
                }
            }
            /// <summary>
            /// This returns the same record as ObjAnneeChrono and ObjAnneeConstChrono, because all
            /// three look up "ANNUM" in the same class.
            /// </summary>
            public dao.CodeLibelle ObjAnneeResponsableChrono
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NUMERO_FACT_EXTERNE.Code, this.CodeAnneeResponsableChrono));
                }
            }
            public dao.CodeLibelle ObjAnneeConstChrono
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NUMERO_FACT_EXTERNE.Code, this.CodeAnneeConstChrono));
                }
            }
            /// <summary>
            /// Traced: ObjAnneeSiteChrono calls GetObject(CL_NUMERO_FACT_EXTERNE.Code,
            /// "ANSITENUM"), the only lookup in this group that uses that code.
            /// </summary>
            public dao.CodeLibelle ObjAnneeSiteChrono
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NUMERO_FACT_EXTERNE.Code, this.CodeAnneeSiteChrono));
                }
            }
            public dao.CodeLibelle ObjSpecifique
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NUMERO_FACT_EXTERNE.Code, this.CodeSpecifique));
                }
            }
            public dao.CodeLibelle ObjVide
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NUMERO_FACT_EXTERNE.Code, this.CodeVide));
                }
            }
        }

        /// <summary>
        /// The codes "DA" and "CMDA" also appear in CEntiteAvecProprietes and
        /// CEntiteReferenceDePropriete. The lookups stay apart only because each group passes its
        /// own class code.
        /// </summary>
        public class CSegmentAchatObligatoire
        {
            internal CSegmentAchatObligatoire()
            {
            }

            /// <summary>
            /// CodeDA returns the same text as CEntiteAvecProprietes.CodeDemandeAchat, so a plain
            /// string comparison cannot tell which group a stored "DA" belongs to; only the class
            /// code passed with it can.
            /// </summary>
            public string CodeDA
            {
                get
                {
                    return ("DA");
                }
            }
            public string CodeCMDA
            {
                get
                {
                    return ("CMDA");
                }
            }
            /// <summary>
            /// The stored code is "NEVER", not a French word, so comparisons must use this property
            /// rather than the property name.
            /// </summary>
            public string CodeJamais
            {
                get
                {
                    return ("NEVER");
                }
            }
            /// <summary>
            /// Traced: ObjDA calls GetObject(CL_SEGMENT_ACHAT_OBLIGATOIRE.Code, "DA"); the same
            /// string under CL_ENTITE_AVEC_PROP is reached through
            /// CEntiteAvecProprietes.ObjDemandeAchat instead.
            /// </summary>
            public dao.CodeLibelle ObjDA
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_SEGMENT_ACHAT_OBLIGATOIRE.Code, this.CodeDA));
                }
            }
            public dao.CodeLibelle ObjCMDA
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_SEGMENT_ACHAT_OBLIGATOIRE.Code, this.CodeCMDA));
                }
            }
            /// <summary>
            /// ObjJamais sends the value of CodeJamais, so the record it finds is the one stored
            /// with the code "NEVER".
            /// </summary>
            public dao.CodeLibelle ObjJamais
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_SEGMENT_ACHAT_OBLIGATOIRE.Code, this.CodeJamais));
                }
            }
        }

        /// <summary>
        /// Right types used to classify access entries. Values are compared as exact strings, so
        /// the case must match the stored reference data.
        /// </summary>
        public class CTypeDroit
        {
            internal CTypeDroit()
            {
            }

            /// <summary>
            /// Several codes in this group differ from the property names: CodePreference is
            /// "PREF", CodeCommande is "CMD" and CodeOperation is "OP", while the screen codes are
            /// "DETAIL" and "LISTE".
            /// </summary>
            public string CodePreference
            {
                get
                {
                    return ("PREF");
                }
            }
            public string CodeEcranDetail
            {
                get
                {
                    return ("DETAIL");
                }
            }
            public string CodeEcranListe
            {
                get
                {
                    return ("LISTE");
                }
            }
            /// <summary>
            /// "CMD" is its own code; an exact comparison never matches it with "CMDA" or "CMDV",
            /// which other groups use.
            /// </summary>
            public string CodeCommande
            {
                get
                {
                    return ("CMD");
                }
            }
            public string CodeReport
            {
                get
                {
                    return ("REPORT");
                }
            }
            public string CodeOperation
            {
                get
                {
                    return ("OP");
                }
            }
            /// <summary>
            /// "BATCH" is also the code of CCategorieEvenement.CodeBatch. The two differ only by
            /// the class code passed to the lookup.
            /// </summary>
            public string CodeBatch
            {
                get
                {
                    return ("BATCH");
                }
            }
            public string CodeOnglet
            {
                get
                {
                    return ("ONGLET");
                }
            }
            public string CodePlugin
            {
                get
                {
                    return ("PLUGIN");
                }
            }
            /// <summary>
            /// Each Obj property of this group sends CL_TYPE_DROIT.Code with its own code, so
            /// reading all nine makes nine separate calls to the helper.
            /// </summary>
            public dao.CodeLibelle ObjPreference
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodePreference));
                }
            }
            public dao.CodeLibelle ObjEcranDetail
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodeEcranDetail));
                }
            }
            public dao.CodeLibelle ObjEcranListe
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodeEcranListe));
                }
            }
            public dao.CodeLibelle ObjCommande
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodeCommande));
                }
            }
            public dao.CodeLibelle ObjReport
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodeReport));
                }
            }
            public dao.CodeLibelle ObjOperation
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodeOperation));
                }
            }
            public dao.CodeLibelle ObjBatch
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodeBatch));
                }
            }
            public dao.CodeLibelle ObjOnglet
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodeOnglet));
                }
            }
            /// <summary>
            /// Like the others, ObjPlugin reads CodePlugin on every call, so editing the literal in
            /// CodePlugin is enough to change what this lookup asks for.
            /// </summary>
            public dao.CodeLibelle ObjPlugin
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DROIT.Code, this.CodePlugin));
                }
            }
        }

        /// <summary>
        /// Maintenance types under CL_TYPE_MAINTENANCE. Each property name ends in its own code in
        /// capitals, so CodeAMEL returns "AMEL" and CodePREV returns "PREV"; the names and the
        /// stored strings agree letter for letter.
        /// </summary>
        public class CTypeMaintenance
        {
            internal CTypeMaintenance()
            {
            }

            public string CodeAMEL
            {
                get
                {
                    return ("AMEL");
                }
            }
            public string CodeCORR
            {
                get
                {
                    return ("CORR");
                }
            }
            public string CodeDIVERS
            {
                get
                {
                    return ("DIVERS");
                }
            }
            public string CodeFAB
            {
                get
                {
                    return ("FAB");
                }
            }
            public string CodePREV
            {
                get
                {
                    return ("PREV");
                }
            }
            /// <summary>
            /// Traced: ObjAMEL calls GetObject(CL_TYPE_MAINTENANCE.Code, "AMEL"); ObjPREV at the
            /// end of the group sends "PREV" in the same way.
            /// </summary>
            public dao.CodeLibelle ObjAMEL
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MAINTENANCE.Code, this.CodeAMEL));
                }
            }
            public dao.CodeLibelle ObjCORR
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MAINTENANCE.Code, this.CodeCORR));
                }
            }
            public dao.CodeLibelle ObjDIVERS
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MAINTENANCE.Code, this.CodeDIVERS));
                }
            }
            public dao.CodeLibelle ObjFAB
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MAINTENANCE.Code, this.CodeFAB));
                }
            }
            public dao.CodeLibelle ObjPREV
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MAINTENANCE.Code, this.CodePREV));
                }
            }
        }

        /// <summary>
        /// Event levels. The stored codes are the short forms "INFO", "WARN" and "ERR", not the
        /// property names.
        /// </summary>
        public class CNiveauEvenement
        {
            internal CNiveauEvenement()
            {
            }

            public string CodeInformation
            {
                get
                {
                    return ("INFO");
                }
            }
            public string CodeAvertissement
            {
                get
                {
                    return ("WARN");
                }
            }
            public string CodeErreur
            {
                get
                {
                    return ("ERR");
                }
            }
            /// <summary>
            /// Traced: ObjInformation calls GetObject(CL_NIVEAU_EVT.Code, "INFO").
            /// </summary>
            public dao.CodeLibelle ObjInformation
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NIVEAU_EVT.Code, this.CodeInformation));
                }
            }
            /// <summary>
            /// This lookup sends "WARN" under CL_NIVEAU_EVT, while
            /// CStockNegatifAutorise.ObjAvertissement has the same name but sends CodeAvertissement
            /// under CL_STOCK_NEGATIF_AUTORISE, so the two properties reach different records.
            /// </summary>
            public dao.CodeLibelle ObjAvertissement
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NIVEAU_EVT.Code, this.CodeAvertissement));
                }
            }
            public dao.CodeLibelle ObjErreur
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_NIVEAU_EVT.Code, this.CodeErreur));
                }
            }
        }

        /// <summary>
        /// Event categories under CL_CATEGORIE_EVT, six codes with one Obj property each, so every
        /// code here has its lookup.
        /// </summary>
        public class CCategorieEvenement
        {
            internal CCategorieEvenement()
            {
            }

            /// <summary>
            /// CodeSecurite is the only property here whose code is not its name in capitals: it
            /// returns the short form "SECU", while "STOCK", "BATCH", "INTERFACE", "PARC" and
            /// "ACHAT" match their names.
            /// </summary>
            public string CodeSecurite
            {
                get
                {
                    return ("SECU");
                }
            }
            public string CodeStock
            {
                get
                {
                    return ("STOCK");
                }
            }
            public string CodeBatch
            {
                get
                {
                    return ("BATCH");
                }
            }
            public string CodeInterface
            {
                get
                {
                    return ("INTERFACE");
                }
            }
            public string CodeParc
            {
                get
                {
                    return ("PARC");
                }
            }
            public string CodeAchat
            {
                get
                {
                    return ("ACHAT");
                }
            }
            /// <summary>
            /// Traced: ObjSecurite calls GetObject(CL_CATEGORIE_EVT.Code, "SECU").
            /// </summary>
            public dao.CodeLibelle ObjSecurite
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_CATEGORIE_EVT.Code, this.CodeSecurite));
                }
            }
            public dao.CodeLibelle ObjStock
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_CATEGORIE_EVT.Code, this.CodeStock));
                }
            }
            public dao.CodeLibelle ObjBatch
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_CATEGORIE_EVT.Code, this.CodeBatch));
                }
            }
            public dao.CodeLibelle ObjInterface
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_CATEGORIE_EVT.Code, this.CodeInterface));
                }
            }
            public dao.CodeLibelle ObjParc
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_CATEGORIE_EVT.Code, this.CodeParc));
                }
            }
            public dao.CodeLibelle ObjAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_CATEGORIE_EVT.Code, this.CodeAchat));
                }
            }
        }

        /// <summary>
        /// Choices for which date is used as the accounting date of a purchase invoice, looked up
        /// under CL_DATE_COMPTA_FCTA.
        /// </summary>
        public class CDateComptaFactureAchat
        {
            internal CDateComptaFactureAchat()
            {
            }

            /// <summary>
            /// "DOC" here is the same text as CEntiteAvecProprietes.CodeDocument, so a raw "DOC"
            /// value alone does not show which of the two groups it comes from.
            /// </summary>
            public string CodeDocument
            {
                get
                {
                    return ("DOC");
                }
            }
            /// <summary>
            /// "COMPTA" is also used by CDateAchatVenteFactureAchat.CodeCompta, but under a
            /// different class code, so each class returns its own record.
            /// </summary>
            public string CodeComptabilisation
            {
                get
                {
                    return ("COMPTA");
                }
            }
            /// <summary>
            /// CodeSysteme returns the short form "SYS", not the full word.
            /// </summary>
            public string CodeSysteme
            {
                get
                {
                    return ("SYS");
                }
            }
            /// <summary>
            /// Traced: ObjDocument calls GetObject(CL_DATE_COMPTA_FCTA.Code, "DOC").
            /// </summary>
            public dao.CodeLibelle ObjDocument
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_DATE_COMPTA_FCTA.Code, this.CodeDocument));
                }
            }
            public dao.CodeLibelle ObjComptabilisation
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_DATE_COMPTA_FCTA.Code, this.CodeComptabilisation));
                }
            }
            public dao.CodeLibelle ObjSysteme
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_DATE_COMPTA_FCTA.Code, this.CodeSysteme));
                }
            }
        }

        /// <summary>
        /// Choices for the purchase or sale date of a purchase invoice, looked up under
        /// CL_DATE_ACHATVENTE_FCTA.
        /// </summary>
        public class CDateAchatVenteFactureAchat
        {
            internal CDateAchatVenteFactureAchat()
            {
            }

            public string CodeCompta
            {
                get
                {
                    return ("COMPTA");
                }
            }
            /// <summary>
            /// CodeBL returns the two letters "BL" exactly as written.
            /// </summary>
            public string CodeBL
            {
                get
                {
                    return ("BL");
                }
            }
            public dao.CodeLibelle ObjCompta
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_DATE_ACHATVENTE_FCTA.Code, this.CodeCompta));
                }
            }
            /// <summary>
            /// Together, ObjCompta and ObjBL give a lookup for each of the two codes of this group.
            /// </summary>
            public dao.CodeLibelle ObjBL
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_DATE_ACHATVENTE_FCTA.Code, this.CodeBL));
                }
            }
        }

        /// <summary>
        /// Kinds of colour used in planning, one record per kind under CL_TYPE_COULEUR_PLANNING.
        /// </summary>
        public class CTypeCouleurPlanning
        {
            internal CTypeCouleurPlanning()
            {
            }

            public string CodeRessource
            {
                get
                {
                    return ("RESSOURCE");
                }
            }

            public string CodeJourFerie
            {
                get
                {
                    return ("JOURFERIE");
                }
            }
            /// <summary>
            /// The codes drop the Alerte part of the names: CodeAlerteSurcharge is "SURCHARGE" and
            /// CodeAlerteRetard is "RETARD".
            /// </summary>
            public string CodeAlerteSurcharge
            {
                get
                {
                    return ("SURCHARGE");
                }
            }
            public string CodeAlerteRetard
            {
                get
                {
                    return ("RETARD");
                }
            }
            /// <summary>
            /// CodeResultatRecherche keeps only the last word of its name, "RECHERCHE".
            /// </summary>
            public string CodeResultatRecherche
            {
                get
                {
                    return ("RECHERCHE");
                }
            }
            public string CodeDispo
            {
                get
                {
                    return ("DISPO");
                }
            }
            /// <summary>
            /// The stored code is "USER", not the word in the property name, so comparisons must go
            /// through CodeUtilisateur.
            /// </summary>
            public string CodeUtilisateur
            {
                get
                {
                    return ("USER");
                }
            }
            /// <summary>
            /// Traced: ObjJourFerie calls GetObject(CL_TYPE_COULEUR_PLANNING.Code, "JOURFERIE"),
            /// with the two words of the name joined into one code.
            /// </summary>
            public dao.CodeLibelle ObjJourFerie
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COULEUR_PLANNING.Code, this.CodeJourFerie));
                }
            }
            public dao.CodeLibelle ObjAlerteSurcharge
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COULEUR_PLANNING.Code, this.CodeAlerteSurcharge));
                }
            }
            public dao.CodeLibelle ObjAlerteRetard
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COULEUR_PLANNING.Code, this.CodeAlerteRetard));
                }
            }
            public dao.CodeLibelle ObjResultatRecherche
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COULEUR_PLANNING.Code, this.CodeResultatRecherche));
                }
            }
            public dao.CodeLibelle ObjDispo
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COULEUR_PLANNING.Code, this.CodeDispo));
                }
            }
            public dao.CodeLibelle ObjUtilisateur
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COULEUR_PLANNING.Code, this.CodeUtilisateur));
                }
            }
        }

        /// <summary>
        /// Time slot kinds under CL_TYPE_CRENEAU_HORAIRE, with the two codes "TRAVAIL" and "PLAGE"
        /// and one lookup for each.
        /// </summary>
        public class CTypeCreneauHoraire
        {
            internal CTypeCreneauHoraire()
            {
            }

            /// <summary>
            /// The property name is spelled CodeJourTavail, while its lookup is exposed as
            /// ObjJourTravail. Renaming either one means updating every caller of that name.
            /// </summary>
            public string CodeJourTavail
            {
                get
                {
                    return ("TRAVAIL");
                }
            }
            /// <summary>
            /// CodePlageHoraire keeps only the first word of its name, "PLAGE".
            /// </summary>
            public string CodePlageHoraire
            {
                get
                {
                    return ("PLAGE");
                }
            }
            /// <summary>
            /// This reads CodeJourTavail, so the two names refer to the same "TRAVAIL" code.
            /// </summary>
            public dao.CodeLibelle ObjJourTravail
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_CRENEAU_HORAIRE.Code, this.CodeJourTavail));
                }
            }
            /// <summary>
            /// Traced: ObjPlageHoraire calls GetObject(CL_TYPE_CRENEAU_HORAIRE.Code, "PLAGE").
            /// </summary>
            public dao.CodeLibelle ObjPlageHoraire
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_CRENEAU_HORAIRE.Code, this.CodePlageHoraire));
                }
            }
        }

        /// <summary>
        /// Data types a property value can hold. The code here is the string stored with the
        /// property definition, not a .NET type name.
        /// </summary>
        public class CTypePropriete
        {
            internal CTypePropriete()
            {
            }

            /// <summary>
            /// "STRING" and "TEXT" are two distinct codes, so a property stored with one never
            /// matches a comparison against the other.
            /// </summary>
            public string CodeString
            {
                get
                {
                    return ("STRING");
                }
            }
            public string CodeInt
            {
                get
                {
                    return ("INT");
                }
            }
            public string CodeDecimal
            {
                get
                {
                    return ("DECIMAL");
                }
            }
            public string CodeDate
            {
                get
                {
                    return ("DATE");
                }
            }
            public string CodeBool
            {
                get
                {
                    return ("BOOL");
                }
            }
            public string CodeText
            {
                get
                {
                    return ("TEXT");
                }
            }
            /// <summary>
            /// CodeId returns "ID" in capitals; an exact comparison with another case does not
            /// match it.
            /// </summary>
            public string CodeId
            {
                get
                {
                    return ("ID");
                }
            }
            public string CodeEnum
            {
                get
                {
                    return ("ENUM");
                }
            }
            /// <summary>
            /// Traced: ObjString calls GetObject(CL_TYPE_PROP.Code, "STRING").
            /// </summary>
            public dao.CodeLibelle ObjString
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeString));
                }
            }
            public dao.CodeLibelle ObjInt
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeInt));
                }
            }
            public dao.CodeLibelle ObjDecimal
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeDecimal));
                }
            }
            public dao.CodeLibelle ObjDate
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeDate));
                }
            }
            public dao.CodeLibelle ObjBool
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeBool));
                }
            }
            public dao.CodeLibelle ObjText
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeText));
                }
            }
            public dao.CodeLibelle ObjId
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeId));
                }
            }
            /// <summary>
            /// ObjEnum sends "ENUM" and is the last of eight lookups, one for each code of this
            /// group.
            /// </summary>
            public dao.CodeLibelle ObjEnum
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROP.Code, this.CodeEnum));
                }
            }
        }

        /// <summary>
        /// Entity kinds that can carry properties, looked up under CL_ENTITE_AVEC_PROP. Several
        /// strings repeat in CEntiteReferenceDePropriete, but they live under a different class
        /// code.
        /// </summary>
        public class CEntiteAvecProprietes
        {
            internal CEntiteAvecProprietes()
            {
            }

            /// <summary>
            /// The first codes of this group are short forms unlike their names: CodeIntervention
            /// is "ITV", CodeDemandeIntervention "DI", CodeDemandePrix "DP" and
            /// CodeDemandeSortieMagasin "DSM".
            /// </summary>
            public string CodeIntervention
            {
                get
                {
                    return ("ITV");
                }
            }
            public string CodeDemandeIntervention
            {
                get
                {
                    return ("DI");
                }
            }
            public string CodeArticle
            {
                get
                {
                    return ("ARTICLE");
                }
            }
            /// <summary>
            /// CodeRelQteArticleMagasin returns "ARTMAG", a separate code from "ARTICLE"; the two
            /// name different entities and reach different records.
            /// </summary>
            public string CodeRelQteArticleMagasin
            {
                get
                {
                    return ("ARTMAG");
                }
            }
            public string CodeDemandeSortieMagasin
            {
                get
                {
                    return ("DSM");
                }
            }
            public string CodeDemandePrix
            {
                get
                {
                    return ("DP");
                }
            }
            public string CodeDemandeAchat
            {
                get
                {
                    return ("DA");
                }
            }
            public string CodeCommandeAchat
            {
                get
                {
                    return ("CMDA");
                }
            }
            /// <summary>
            /// A line code is the code of its document with an L in front: "CMDA" gives "LCMDA",
            /// and the same holds for LIVA, FCTA, DEVIS, CMDV, LIVV and FCTV.
            /// </summary>
            public string CodeLigneCommandeAchat
            {
                get
                {
                    return ("LCMDA");
                }
            }
            public string CodeLivraisonAchat
            {
                get
                {
                    return ("LIVA");
                }
            }
            public string CodeLigneLivraisonAchat
            {
                get
                {
                    return ("LLIVA");
                }
            }
            public string CodeFactureAchat
            {
                get
                {
                    return ("FCTA");
                }
            }
            public string CodeLigneFactureAchat
            {
                get
                {
                    return ("LFCTA");
                }
            }
            public string CodeOperationMaintenance
            {
                get
                {
                    return ("OM");
                }
            }
            /// <summary>
            /// CodeCompteurMesure, CodeSectionBudgetaire and CodeCompteGeneral keep only the first
            /// word of their names: "COMPTEUR", "SECTION" and "COMPTE".
            /// </summary>
            public string CodeCompteurMesure
            {
                get
                {
                    return ("COMPTEUR");
                }
            }
            public string CodeSectionBudgetaire
            {
                get
                {
                    return ("SECTION");
                }
            }
            public string CodeCompteGeneral
            {
                get
                {
                    return ("COMPTE");
                }
            }
            public string CodeContrat
            {
                get
                {
                    return ("CONTRAT");
                }
            }
            public string CodeActivite
            {
                get
                {
                    return ("ACTIVITE");
                }
            }
            public string CodePersonne
            {
                get
                {
                    return ("PERSONNE");
                }
            }
            public string CodeInventaire
            {
                get
                {
                    return ("INVENTAIRE");
                }
            }
            /// <summary>
            /// Here the document entity is "DOC". In CEntiteReferenceDePropriete the document code
            /// is "DOCUMENT", so the two groups' document codes are not interchangeable.
            /// </summary>
            public string CodeDocument
            {
                get
                {
                    return ("DOC");
                }
            }
            public string CodeDevis
            {
                get
                {
                    return ("DEVIS");
                }
            }
            public string CodeLigneDevis
            {
                get
                {
                    return ("LDEVIS");
                }
            }
            /// <summary>
            /// Sale codes end in V where purchase codes end in A: "CMDV" against "CMDA", "LIVV"
            /// against "LIVA" and "FCTV" against "FCTA".
            /// </summary>
            public string CodeCommandeVente
            {
                get
                {
                    return ("CMDV");
                }
            }
            public string CodeLigneCommandeVente
            {
                get
                {
                    return ("LCMDV");
                }
            }
            public string CodeLivraisonVente
            {
                get
                {
                    return ("LIVV");
                }
            }
            public string CodeLigneLivraisonVente
            {
                get
                {
                    return ("LLIVV");
                }
            }
            public string CodeFactureVente
            {
                get
                {
                    return ("FCTV");
                }
            }
            public string CodeLigneFactureVente
            {
                get
                {
                    return ("LFCTV");
                }
            }
            public string CodeReleve
            {
                get
                {
                    return ("RELEVE");
                }
            }
            /// <summary>
            /// Traced: ObjIntervention calls GetObject(CL_ENTITE_AVEC_PROP.Code, "ITV").
            /// </summary>
            public dao.CodeLibelle ObjIntervention
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeIntervention));
                }
            }
            public dao.CodeLibelle ObjDemandeIntervention
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeDemandeIntervention));
                }
            }
            public dao.CodeLibelle ObjArticle
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeArticle));
                }
            }
            public dao.CodeLibelle ObjRelQteArticleMagasin
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeRelQteArticleMagasin));
                }
            }
            public dao.CodeLibelle ObjDemandeSortieMagasin
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeDemandeSortieMagasin));
                }
            }
            public dao.CodeLibelle ObjDemandePrix
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeDemandePrix));
                }
            }
            public dao.CodeLibelle ObjDemandeAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeDemandeAchat));
                }
            }
            public dao.CodeLibelle ObjCommandeAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeCommandeAchat));
                }
            }
            /// <summary>
            /// This lookup sends "LCMDA", so the line entity has a record separate from the "CMDA"
            /// record that ObjCommandeAchat reaches.
            /// </summary>
            public dao.CodeLibelle ObjLigneCommandeAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLigneCommandeAchat));
                }
            }
            public dao.CodeLibelle ObjLivraisonAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLivraisonAchat));
                }
            }
            public dao.CodeLibelle ObjLigneLivraisonAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLigneLivraisonAchat));
                }
            }
            public dao.CodeLibelle ObjFactureAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeFactureAchat));
                }
            }
            public dao.CodeLibelle ObjLigneFactureAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLigneFactureAchat));
                }
            }
            public dao.CodeLibelle ObjOperationMaintenance
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeOperationMaintenance));
                }
            }
            public dao.CodeLibelle ObjCompteurMesure
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeCompteurMesure));
                }
            }
            public dao.CodeLibelle ObjSectionBudgetaire
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeSectionBudgetaire));
                }
            }
            public dao.CodeLibelle ObjCompteGeneral
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeCompteGeneral));
                }
            }
            public dao.CodeLibelle ObjContrat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeContrat));
                }
            }
            public dao.CodeLibelle ObjActivite
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeActivite));
                }
            }
            public dao.CodeLibelle ObjPersonne
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodePersonne));
                }
            }
            public dao.CodeLibelle ObjInventaire
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeInventaire));
                }
            }
            public dao.CodeLibelle ObjDocument
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeDocument));
                }
            }
            public dao.CodeLibelle ObjDevis
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeDevis));
                }
            }
            public dao.CodeLibelle ObjLigneDevis
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLigneDevis));
                }
            }
            public dao.CodeLibelle ObjCommandeVente
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeCommandeVente));
                }
            }
            public dao.CodeLibelle ObjLigneCommandeVente
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLigneCommandeVente));
                }
            }
            public dao.CodeLibelle ObjLivraisonVente
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLivraisonVente));
                }
            }
            public dao.CodeLibelle ObjLigneLivraisonVente
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLigneLivraisonVente));
                }
            }
            public dao.CodeLibelle ObjFactureVente
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeFactureVente));
                }
            }
            public dao.CodeLibelle ObjLigneFactureVente
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeLigneFactureVente));
                }
            }
            /// <summary>
            /// ObjReleve completes the group: each of its thirty-one codes has an Obj property that
            /// reads it under CL_ENTITE_AVEC_PROP.
            /// </summary>
            public dao.CodeLibelle ObjReleve
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_PROP.Code, this.CodeReleve));
                }
            }
        }

        public partial class CEntiteReferenceDePropriete
        {
            /// <summary>
            /// Entities a property can refer to, looked up under CL_ENTITE_REF_PROP. Only the first
            /// seven codes have an Obj property in this part of the class.
            /// </summary>
            internal CEntiteReferenceDePropriete()
            {
            }

            /// <summary>
            /// Codes this group shares with CEntiteAvecProprietes keep the same text here, so
            /// "ITV", "DI", "DP", "DA", "CMDA", "LIVA" and "FCTA" compare equal between the two
            /// groups as strings.
            /// </summary>
            public string CodeIntervention
            {
                get
                {
                    return ("ITV");
                }
            }
            public string CodeDemandeIntervention
            {
                get
                {
                    return ("DI");
                }
            }
            public string CodeDemandePrix
            {
                get
                {
                    return ("DP");
                }
            }
            public string CodeDemandeAchat
            {
                get
                {
                    return ("DA");
                }
            }
            public string CodeCommandeAchat
            {
                get
                {
                    return ("CMDA");
                }
            }
            public string CodeLivraisonAchat
            {
                get
                {
                    return ("LIVA");
                }
            }
            public string CodeFactureAchat
            {
                get
                {
                    return ("FCTA");
                }
            }
            /// <summary>
            /// Codes such as "MAGASIN", "P4", "P2", "PARC", "ETAB" and "RESSOURCE" appear in this
            /// group only; no property of CEntiteAvecProprietes returns them.
            /// </summary>
            public string CodeMagasin
            {
                get
                {
                    return ("MAGASIN");
                }
            }
            public string CodeArticle
            {
                get
                {
                    return ("ARTICLE");
                }
            }
            public string CodeActivite
            {
                get
                {
                    return ("ACTIVITE");
                }
            }
            public string CodeInventaire
            {
                get
                {
                    return ("INVENTAIRE");
                }
            }
            public string CodeDemandeSortieMagasin
            {
                get
                {
                    return ("DSM");
                }
            }
            public string CodeContrat
            {
                get
                {
                    return ("CONTRAT");
                }
            }
            public string CodeSectionBudgetaire
            {
                get
                {
                    return ("SECTION");
                }
            }
            public string CodeCompteGeneral
            {
                get
                {
                    return ("COMPTE");
                }
            }
            public string CodePersonne
            {
                get
                {
                    return ("PERSONNE");
                }
            }
            /// <summary>
            /// The stored code is "P4" as it stands. Callers must compare with this property rather
            /// than with a name.
            /// </summary>
            public string CodeFamilleArticle
            {
                get
                {
                    return ("P4");
                }
            }
            /// <summary>
            /// The stored code is "P2", kept exactly as written, just like CodeFamilleArticle.
            /// </summary>
            public string CodeFamilleParc
            {
                get
                {
                    return ("P2");
                }
            }
            public string CodeCompteurMesure
            {
                get
                {
                    return ("COMPTEUR");
                }
            }
            public string CodeOperationMaintenance
            {
                get
                {
                    return ("OM");
                }
            }
            /// <summary>
            /// "PARC" is also CCategorieEvenement.CodeParc; the class code sent with the lookup
            /// decides which record is meant.
            /// </summary>
            public string CodeElementParc
            {
                get
                {
                    return ("PARC");
                }
            }
            /// <summary>
            /// CodeEtablissement returns the short form "ETAB".
            /// </summary>
            public string CodeEtablissement
            {
                get
                {
                    return ("ETAB");
                }
            }
            /// <summary>
            /// This group has document codes but no line codes, so "LDEVIS" or "LCMDV" is not among
            /// its properties.
            /// </summary>
            public string CodeDevis
            {
                get
                {
                    return ("DEVIS");
                }
            }
            public string CodeCommandeVente
            {
                get
                {
                    return ("CMDV");
                }
            }
            public string CodeLivraisonVente
            {
                get
                {
                    return ("LIVV");
                }
            }
            public string CodeFactureVente
            {
                get
                {
                    return ("FCTV");
                }
            }
            /// <summary>
            /// This is "DOCUMENT", unlike CEntiteAvecProprietes.CodeDocument, which is "DOC".
            /// </summary>
            public string CodeDocument
            {
                get
                {
                    return ("DOCUMENT");
                }
            }
            public string CodeRessource
            {
                get
                {
                    return ("RESSOURCE");
                }
            }
            /// <summary>
            /// Lookups use CL_ENTITE_REF_PROP, so "ITV" here returns a different record from
            /// CEntiteAvecProprietes.ObjIntervention.
            /// </summary>
            public dao.CodeLibelle ObjIntervention
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, this.CodeIntervention));
                }
            }
            /// <summary>
            /// Traced: ObjDemandeIntervention calls GetObject(CL_ENTITE_REF_PROP.Code, "DI").
            /// </summary>
            public dao.CodeLibelle ObjDemandeIntervention
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, this.CodeDemandeIntervention));
                }
            }
            public dao.CodeLibelle ObjDemandePrix
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, this.CodeDemandePrix));
                }
            }
            public dao.CodeLibelle ObjDemandeAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, this.CodeDemandeAchat));
                }
            }
            public dao.CodeLibelle ObjCommandeAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, this.CodeCommandeAchat));
                }
            }
            public dao.CodeLibelle ObjLivraisonAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, this.CodeLivraisonAchat));
                }
            }
            /// <summary>
            /// Traced: ObjFactureAchat calls GetObject(CL_ENTITE_REF_PROP.Code, "FCTA"); the same
            /// "FCTA" under CL_ENTITE_AVEC_PROP is reached through
            /// CEntiteAvecProprietes.ObjFactureAchat.
            /// </summary>
            public dao.CodeLibelle ObjFactureAchat
            {
                get
                {
                    return (CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, this.CodeFactureAchat));
                }
            }
        }
    }
}

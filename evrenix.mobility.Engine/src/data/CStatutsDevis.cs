/*
 * Holds the quote status codes and the rule that decides which status changes a quote may make.
 * The Obj properties resolve each code through StatutHelper.GetObject on every read.
 * IsStatutAuthorized compares Statut.Code values against the codes read back through
 * Referentiel.Statuts.Devis. It tests cases in a fixed order and returns at the first one that
 * matches.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsDevis
        {
            internal CStatutsDevis() { }

            public string Classe { get { return SStatutClasse.CL_DEVIS; } }

            public string CodeCree { get { return "DEVCREE"; } }                    // Classe DEV
            public string CodeEnvoye { get { return "DEVENVOYE"; } }                // Classe DEV
            public string CodeAccepte { get { return "DEVACCEPTE"; } }              // Classe DEV
            public string CodeRefuse { get { return "DEVREFUSE"; } }                // Classe DEV
            public string CodeRemplace { get { return "DEVREMPLACE"; } }            // Classe DEV
            public string CodeCommandePartiel { get { return "DEVCMDPARTIEL"; } }   // Classe DEV
            public string CodeCommandePartielSolde { get { return "DEVCMDPARTSOLD"; } }//Classe DEV
            public string CodeCommandeTotal { get { return "DEVCMDTOTALE"; } }      // Classe DEV

            public dao.Statut ObjCree { get { return data.StatutHelper.GetObject(CodeCree); } }
            public dao.Statut ObjEnvoye { get { return data.StatutHelper.GetObject(CodeEnvoye); } }
            public dao.Statut ObjAccepte { get { return data.StatutHelper.GetObject(CodeAccepte); } }
            public dao.Statut ObjRefuse { get { return data.StatutHelper.GetObject(CodeRefuse); } }
            public dao.Statut ObjRemplace { get { return data.StatutHelper.GetObject(CodeRemplace); } }
            public dao.Statut ObjCommandePartiel { get { return data.StatutHelper.GetObject(CodeCommandePartiel); } }
            public dao.Statut ObjCommandePartielSolde { get { return data.StatutHelper.GetObject(CodeCommandePartielSolde); } }
            public dao.Statut ObjCommandeTotal { get { return data.StatutHelper.GetObject(CodeCommandeTotal); } }

            /// <summary>
            /// Permits these changes: the same code to itself, null to CodeCree, Cree to Envoye
            /// only when lignesPresentes is true, Envoye to Refuse, and CommandePartiel to
            /// CommandePartielSolde or CommandeTotal. Anything else is refused. For example, Cree
            /// to Envoye with lignesPresentes false matches none of the later tests and returns
            /// false.
            /// </summary>
            public bool IsStatutAuthorized(dao.Statut ancienStatut, dao.Statut nouveauStatut, bool lignesPresentes)
            {
                // A missing new status is never a valid change.
                if (nouveauStatut == null)
                    return false;
                
                // Checked before the lignesPresentes test, so keeping the same status is allowed
                // even when the quote has no lines.
                if (ancienStatut != null && ancienStatut.Code == nouveauStatut.Code)
                    return true;

                // A quote with no previous status can only start as Cree; any other starting
                // status returns false.
                if (ancienStatut == null)
                    return nouveauStatut.Code == data.Referentiel.Statuts.Devis.CodeCree;

                // Lines are only required for the move from Cree to Envoye.
                if (lignesPresentes)
                {
                    if (data.Referentiel.Statuts.Devis.CodeCree.Equals(ancienStatut.Code) && data.Referentiel.Statuts.Devis.CodeEnvoye.Equals(nouveauStatut.Code))
                    {
                        return true;
                    }
                }

                // A sent quote may be refused.
                if (data.Referentiel.Statuts.Devis.CodeEnvoye.Equals(ancienStatut.Code) && data.Referentiel.Statuts.Devis.CodeRefuse.Equals(nouveauStatut.Code))
                    return true;

                // Sending a quote does not let it move directly to Accepte or Remplace through
                // this check.
                if (data.Referentiel.Statuts.Devis.CodeEnvoye.Equals(ancienStatut.Code)
                    && (data.Referentiel.Statuts.Devis.CodeAccepte.Equals(nouveauStatut.Code) || data.Referentiel.Statuts.Devis.CodeRemplace.Equals(nouveauStatut.Code)))
                {
                    return false;
                }

                // An accepted quote cannot move to CommandePartielSolde.
                if (data.Referentiel.Statuts.Devis.CodeAccepte.Equals(ancienStatut.Code) && data.Referentiel.Statuts.Devis.CodeCommandePartielSolde.Equals(nouveauStatut.Code))
                {
                    return false;
                }

                // Because | binds tighter than &&, this reads as old CommandePartiel and new
                // either CommandePartielSolde or CommandeTotal; both Equals calls on the right
                // always run.
                if (data.Referentiel.Statuts.Devis.CodeCommandePartiel.Equals(ancienStatut.Code) && data.Referentiel.Statuts.Devis.CodeCommandePartielSolde.Equals(nouveauStatut.Code) | data.Referentiel.Statuts.Devis.CodeCommandeTotal.Equals(nouveauStatut.Code))
                    return true;

                // Every pair not matched above is refused.
                return false;
            }
        }


    }
}

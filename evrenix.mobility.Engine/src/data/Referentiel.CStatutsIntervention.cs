/*
 * Holds the intervention status codes and the rule for which intervention status changes are
 * allowed. Unlike most holders, its Obj properties pass a readable label along with the code to
 * StatutHelper.GetObject. CheckSatutChange reads the codes through
 * Referentiel.Statuts.Intervention, and it checks the licence before checking the move itself.
 */
using dao;
using service;
using System;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsIntervention
        {
            internal CStatutsIntervention() { }

            public string Classe { get { return SStatutClasse.CL_ITV; } }
            public string CodeAFaire { get { return "ITVAFAIRE"; } }
            public string CodePreparee { get { return "ITVPREPA"; } }
            public string CodeEnCours { get { return "ITVENCOURS"; } }
            public string CodeAbandonnee { get { return "ITVABANDON"; } }
            public string CodeTerminee { get { return "ITVTERMIN"; } }
            public string CodeHistorisee { get { return "ITVHISTO"; } }

            public Statut ObjAFaire { get { return StatutHelper.GetObject(CodeAFaire, "A faire"); } }
            public Statut ObjPreparee { get { return StatutHelper.GetObject(CodePreparee, "Préparée"); } }
            public Statut ObjEnCours { get { return StatutHelper.GetObject(CodeEnCours, "En cours"); } }
            public Statut ObjAbandonnee { get { return StatutHelper.GetObject(CodeAbandonnee, "Abandonnée"); } }
            public Statut ObjTerminee { get { return StatutHelper.GetObject(CodeTerminee, "Terminée"); } }
            public Statut ObjHistorisee { get { return StatutHelper.GetObject(CodeHistorisee, "Historisée"); } }

            /// <summary>
            /// Compares the Id values of the statuses with the codes above. ITVAFAIRE may move
            /// anywhere. ITVPREPA may move anywhere except back to ITVAFAIRE. ITVENCOURS may not go
            /// back to ITVAFAIRE or ITVPREPA. ITVTERMIN and ITVABANDON may only go back to
            /// ITVENCOURS. Example: ITVTERMIN to ITVHISTO passes the licence test only with A999 or
            /// AC32, and even then it returns false.
            /// </summary>
            public bool CheckSatutChange(dao.Statut ancienStatut, dao.Statut nouveauStatut)
            {
                // This test comes before the null check on ancienStatut, so it applies even when a
                // status is first set. nouveauStatut must not be null, which
                // CStatut.CheckSatutChange ensures.
                if (nouveauStatut.Id == Referentiel.Statuts.Intervention.CodeHistorisee
                    && !EvrenixServices.Licence.Contains("A999")
                    && !EvrenixServices.Licence.Contains("AC32"))
                {
                    // Autorisé uniquement aux utilisateurs avec la licence A999 ou AC32
                    return false;
                }

                // Setting a first status is allowed for any code, apart from the licence limit
                // above.
                if (ancienStatut == null) return true;

                // This compares the Statut objects with ==, not their Id values.
                // CStatut.CheckSatutChange has already accepted equal Ids.
                if (ancienStatut == nouveauStatut) return true;

                if (Referentiel.Statuts.Intervention.CodeAFaire == ancienStatut.Id) return true;

                if (Referentiel.Statuts.Intervention.CodePreparee == ancienStatut.Id)
                {
                    return Referentiel.Statuts.Intervention.CodeAFaire != nouveauStatut.Id;
                }

                if (Referentiel.Statuts.Intervention.CodeEnCours == ancienStatut.Id)
                {
                    return Referentiel.Statuts.Intervention.CodeAFaire != nouveauStatut.Id && Referentiel.Statuts.Intervention.CodePreparee != nouveauStatut.Id;
                }

                // A finished or abandoned intervention can only be reopened to ITVENCOURS.
                if (Referentiel.Statuts.Intervention.CodeTerminee == ancienStatut.Id)
                {
                    return Referentiel.Statuts.Intervention.CodeEnCours == nouveauStatut.Id;
                }

                if (Referentiel.Statuts.Intervention.CodeAbandonnee == ancienStatut.Id)
                {
                    return Referentiel.Statuts.Intervention.CodeEnCours == nouveauStatut.Id;
                }

                // ITVHISTO and any unknown old code end here, so they cannot move to any other
                // status.
                return false;
            }

        }
    }
}

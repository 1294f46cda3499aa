/*
 * Adds a check on task-intervention status changes to a partial class.
 */
namespace data
{
    public partial class Referentiel
    {
        public partial class CStatutsTacheIntervention
        {
            /// <summary>
            /// Compares statuses by Id. Any change is allowed from no status, to the same status,
            /// or from CodeAFaire. From CodeFait or CodeNonFait, any new status except CodeAFaire
            /// is allowed. Every other previous status refuses the change. For example, Fait to
            /// NonFait returns true, while Fait to AFaire returns false.
            /// </summary>
            public bool CheckSatutChange(dao.Statut ancienStatut, dao.Statut nouveauStatut)
            {
                if (ancienStatut == null) return true;
                // Uses Statut's == operator, so this passes for the same object or for whatever
                // that operator treats as equal.
                if (ancienStatut == nouveauStatut) return true;
                if (Referentiel.Statuts.TacheIntervention.CodeAFaire == ancienStatut.Id) return true;
                if (Referentiel.Statuts.TacheIntervention.CodeFait == ancienStatut.Id)
                {
                    return Referentiel.Statuts.TacheIntervention.CodeAFaire != nouveauStatut.Id;
                }
                if (Referentiel.Statuts.TacheIntervention.CodeNonFait == ancienStatut.Id)
                {
                    return Referentiel.Statuts.TacheIntervention.CodeAFaire != nouveauStatut.Id;
                }

                return false;
            }
        }
    }
}

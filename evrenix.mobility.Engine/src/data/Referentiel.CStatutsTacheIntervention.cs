/*
 * Status codes for intervention tasks: to do, done and not done. Like the intervention holder, the
 * Obj properties pass a readable label along with the code to StatutHelper.GetObject.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public partial class CStatutsTacheIntervention
        {
            internal CStatutsTacheIntervention() { }

            public string Classe { get { return SStatutClasse.CL_ITVTASK; } }
            public string CodeAFaire { get { return "ITVTASKAFAIRE"; } }
            public string CodeFait { get { return "ITVTASKFAIT"; } }
            public string CodeNonFait { get { return "ITVTASKNONFAIT"; } }

            public Statut ObjAFaire { get { return StatutHelper.GetObject(CodeAFaire, "A faire"); } }
            public Statut ObjFait { get { return StatutHelper.GetObject(CodeFait, "Fait"); } }
            public Statut ObjNonFait { get { return StatutHelper.GetObject(CodeNonFait, "Non fait"); } }
        }
    }
}

/*
 * Status codes for the class SStatutClasse.CL_DSM: requested, validated, in progress, and closed
 * either when served or by hand. Each ObjXxx property fetches its Statut through
 * StatutHelper.GetObject using the matching code.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsDSM
        {
            internal CStatutsDSM() { }

            public string Classe { get { return SStatutClasse.CL_DSM; } }
            public string CodeEnDemande { get { return "DSMENDEMAN"; } }
            public string CodeValidee { get { return "DSMVALIDEE"; } }
            public string CodeEnCours { get { return "DSMENCOURS"; } }
            public string CodeSoldeeServie { get { return "DSMSOLDSER"; } }
            public string CodeSoldeeManuel { get { return "DSMSOLDMAN"; } }

            public Statut ObjEnDemande { get { return StatutHelper.GetObject(CodeEnDemande); } }
            public Statut ObjValidee { get { return StatutHelper.GetObject(CodeValidee); } }
            public Statut ObjEnCours { get { return StatutHelper.GetObject(CodeEnCours); } }
            public Statut ObjSoldeeServie { get { return StatutHelper.GetObject(CodeSoldeeServie); } }
            public Statut ObjSoldeeManuel { get { return StatutHelper.GetObject(CodeSoldeeManuel); } }

        }
    }
}

/*
 * Status codes for price requests in the class SStatutClasse.CL_DP: created, sent, not returned
 * and returned. Each code has an ObjXxx property that is looked up through StatutHelper.GetObject
 * on every read.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsDP
        {
            internal CStatutsDP() { }

            public string Classe { get { return SStatutClasse.CL_DP; } }
            public string CodeCreee { get { return "DPCREEE"; } }
            public string CodeEnvoyee { get { return "DPENVOYEE"; } }
            public string CodeNonRetour { get { return "DPNONRETOUR"; } }
            public string CodeRetour { get { return "DPRETOUR"; } }

            public Statut ObjCreee { get { return StatutHelper.GetObject(CodeCreee); } }
            public Statut ObjEnvoyee { get { return StatutHelper.GetObject(CodeEnvoyee); } }
            public Statut ObjNonRetour { get { return StatutHelper.GetObject(CodeNonRetour); } }
            public Statut ObjRetour { get { return StatutHelper.GetObject(CodeRetour); } }
        }
    }
}

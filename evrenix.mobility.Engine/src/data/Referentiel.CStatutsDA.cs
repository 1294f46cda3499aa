/*
 * Status codes for purchase requests, in the class SStatutClasse.CL_DA. There are eight codes:
 * created, sent, partly validated, validated, taken into account, on order, and closed either by
 * receipt or by hand. Each ObjXxx property looks up the matching Statut through
 * StatutHelper.GetObject every time it is read.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsDA
        {
            internal CStatutsDA() { }

            public string Classe { get { return SStatutClasse.CL_DA; } }
            public string CodeCreee { get { return "DACREEE"; } }
            public string CodeEnvoyee { get { return "DAENVOYEE"; } }
            public string CodeValideePartiellement { get { return "DAVALIDEPT"; } }
            public string CodeValidee { get { return "DAVALIDEE"; } }
            public string CodePriseEnCompte { get { return "DAPRISECPT"; } }
            public string CodeEnCommande { get { return "DAENCMDE"; } }
            public string CodeSoldeeReceptionnee { get { return "DASOLDEREC"; } }
            public string CodeSoldeeManuelle { get { return "DASOLDEMAN"; } }

            public Statut ObjCreee { get { return StatutHelper.GetObject(CodeCreee); } }
            public Statut ObjEnvoyee { get { return StatutHelper.GetObject(CodeEnvoyee); } }
            public Statut ObjValideePartiellement { get { return StatutHelper.GetObject(CodeValideePartiellement); } }
            public Statut ObjValidee { get { return StatutHelper.GetObject(CodeValidee); } }
            public Statut ObjPriseEnCompte { get { return StatutHelper.GetObject(CodePriseEnCompte); } }
            public Statut ObjEnCommande { get { return StatutHelper.GetObject(CodeEnCommande); } }
            public Statut ObjSoldeeReceptionnee { get { return StatutHelper.GetObject(CodeSoldeeReceptionnee); } }
            public Statut ObjSoldeeManuelle { get { return StatutHelper.GetObject(CodeSoldeeManuelle); } }
        }
    }
}

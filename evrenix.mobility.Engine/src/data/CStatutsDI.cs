/*
 * Lists the status codes for the DI class and exposes each one as a Statut looked up in the
 * offline store. The code strings are constants; the Obj properties pass them to
 * StatutHelper.GetObject each time they are read, and that call yields null when the store has no
 * status with the code. Classe gives the class code through SStatutClasse's implicit string
 * conversion.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsDI
        {
            /// <summary>
            /// Only code inside the assembly can create an instance.
            /// </summary>
            internal CStatutsDI() { }

            public string Classe { get { return SStatutClasse.CL_DI; } }

            /// <summary>
            /// Each code begins with the class prefix "DI", which matches CL_DI.
            /// </summary>
            public string CodeCreee { get { return "DICREEE"; } }               // Classe DI
            public string CodeEnvoyee { get { return "DIENVOYEE"; } }           // Classe DI
            public string CodeAValider { get { return "DIAVALIDER"; } }         // Classe DI
            public string CodeValidee { get { return "DIVALIDEE"; } }           // Classe DI
            public string CodePriseEnCompte { get { return "DIPRISEENCOMPTE"; } }// Classe DI
            public string CodeRefusee { get { return "DIREFUSEE"; } }           // Classe DI
            public string CodeEnCours { get { return "DIENCOURS"; } }           // Classe DI
            public string CodeTerminee { get { return "DITERMINEE"; } }         // Classe DI
            public string CodeHistorisee { get { return "DIHISTORISEE"; } }     // Classe DI
            public string CodeAbandonnee { get { return "DIABANDONNEE"; } }     // Classe DI

            /// <summary>
            /// A missing status gives null, so callers must check the result before using it.
            /// </summary>
            public dao.Statut ObjCreee { get { return data.StatutHelper.GetObject(CodeCreee); } }
            public dao.Statut ObjEnvoyee { get { return data.StatutHelper.GetObject(CodeEnvoyee); } }
            public dao.Statut ObjAValider { get { return data.StatutHelper.GetObject(CodeAValider); } }
            public dao.Statut ObjValidee { get { return data.StatutHelper.GetObject(CodeValidee); } }
            public dao.Statut ObjPriseEnCompte { get { return data.StatutHelper.GetObject(CodePriseEnCompte); } }
            public dao.Statut ObjRefusee { get { return data.StatutHelper.GetObject(CodeRefusee); } }
            public dao.Statut ObjEnCours { get { return data.StatutHelper.GetObject(CodeEnCours); } }
            public dao.Statut ObjTerminee { get { return data.StatutHelper.GetObject(CodeTerminee); } }
            public dao.Statut ObjHistorisee { get { return data.StatutHelper.GetObject(CodeHistorisee); } }
            public dao.Statut ObjAbandonnee { get { return data.StatutHelper.GetObject(CodeAbandonnee); } }
        }
    }
}

/*
 * Defines the time-tracking status codes of class SP. Unlike the other status groups, each Obj
 * property calls the two-argument StatutHelper.GetObject with a translated label from Trad, first
 * letter uppercased. So a code missing from the offline store still yields a new Statut carrying
 * that label instead of null.
 */
using evrenix.mobility.Engine.Cultures;
using core;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsPointage
        {
            internal CStatutsPointage() { }

            /// <summary>
            /// The implicit conversion yields "SP".
            /// </summary>
            public string Classe { get { return SStatutClasse.CL_SP; } }

            public string CodeSP0APlanifier { get { return "SP0"; } }           // Classe SP
            public string CodeSP10Planifie { get { return "SP10"; } }           // Classe SP
            public string CodeSP30Commite { get { return "SP30"; } }            // Classe SP
            public string CodeSP40Accepte { get { return "SP40"; } }            // Classe SP
            public string CodeSP50EnTrajet { get { return "SP50"; } }           // Classe SP
            public string CodeSP60SurSite { get { return "SP60"; } }            // Classe SP
            public string CodeSP70Termine { get { return "SP70"; } }            // Classe SP

            /// <summary>
            /// If the store has the status, the stored object is returned and the translated label
            /// is not used.
            /// </summary>
            public dao.Statut ObjSP0APlanifier { get { return data.StatutHelper.GetObject(CodeSP0APlanifier, Trad.a_planifier.UpperFirstChar()); } }
            public dao.Statut ObjSP10Planifie { get { return data.StatutHelper.GetObject(CodeSP10Planifie, Trad.planifie.UpperFirstChar()); } }
            /// <summary>
            /// The label for SP30 comes from Trad.reserve.
            /// </summary>
            public dao.Statut ObjSP30Commite { get { return data.StatutHelper.GetObject(CodeSP30Commite, Trad.reserve.UpperFirstChar()); } }
            public dao.Statut ObjSP40Accepte { get { return data.StatutHelper.GetObject(CodeSP40Accepte, Trad.accepte.UpperFirstChar()); } }
            public dao.Statut ObjSP50EnTrajet { get { return data.StatutHelper.GetObject(CodeSP50EnTrajet, Trad.en_trajet.UpperFirstChar()); } }
            /// <summary>
            /// The label for SP60 comes from Trad.en_realisation.
            /// </summary>
            public dao.Statut ObjSP60SurSite { get { return data.StatutHelper.GetObject(CodeSP60SurSite, Trad.en_realisation.UpperFirstChar()); } }
            public dao.Statut ObjSP70Termine { get { return data.StatutHelper.GetObject(CodeSP70Termine, Trad.termine.UpperFirstChar()); } }
        }
    }
}

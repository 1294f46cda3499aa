/*
 * Gives the twelve months the codes M01 to M12 and resolves each one to a CodeLibelle entry of the
 * CL_MOIS class. Every Obj getter passes the CL_MOIS Code and the matching month code to
 * CodeLibelleHelper.GetObject. The lookup runs again on each read, with no caching here. The code
 * strings and the Obj properties are kept in the same month order, and the internal constructor
 * limits creation to this assembly.
 */
using dao;



namespace data
{
    public partial class Referentiel : ObjetReferenceBase
    {
        public partial class CCodeLibelle
        {
            /// <summary>
            /// Cette classe contient le service de cl_code
            /// </summary>            
            public class CMois
            {
                internal CMois()
                {
                }

                /// <summary>
                /// Each code is M followed by a two-digit month number, so a month number taken
                /// from DateTime.Month must be zero-padded. For example, 3 gives M03 and 11 gives
                /// M11, while M3 would match none of these codes.
                /// </summary>
                public string CodeJanvier { get { return "M01"; } }
                public string CodeFevrier { get { return "M02"; } }
                public string CodeMars { get { return "M03"; } }
                public string CodeAvril { get { return "M04"; } }
                public string CodeMai { get { return "M05"; } }
                public string CodeJuin { get { return "M06"; } }
                public string CodeJuillet { get { return "M07"; } }
                public string CodeAout { get { return "M08"; } }
                public string CodeSeptembre { get { return "M09"; } }
                public string CodeOctobre { get { return "M10"; } }
                public string CodeNovembre { get { return "M11"; } }
                /// <summary>
                /// December ends the set at M12, and there is no M00 or M13.
                /// </summary>
                public string CodeDecembre { get { return "M12"; } }
                
                public CodeLibelle ObjJanvier
                {
                    // The bare letter M is also the month unit code in CUniteCalendaire. Here M is
                    // always followed by two digits and is paired with the CL_MOIS class code.
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeJanvier); }
                }
                public CodeLibelle ObjFevrier
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeFevrier); }
                }
                public CodeLibelle ObjMars
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeMars); }
                }
                public CodeLibelle ObjAvril
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeAvril); }
                }
                public CodeLibelle ObjMai
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeMai); }
                }
                public CodeLibelle ObjJuin
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeJuin); }
                }
                public CodeLibelle ObjJuillet
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeJuillet); }
                }
                public CodeLibelle ObjAout
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeAout); }
                }
                public CodeLibelle ObjSeptembre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeSeptembre); }
                }
                public CodeLibelle ObjOctobre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeOctobre); }
                }
                public CodeLibelle ObjNovembre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeNovembre); }
                }
                public CodeLibelle ObjDecembre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOIS.Code, CodeDecembre); }
                }
            }

            
        }
    }
}

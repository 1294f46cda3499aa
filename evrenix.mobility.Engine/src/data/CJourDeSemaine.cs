/*
 * Gives the seven weekdays the codes J1 to J7 and resolves each one to a CodeLibelle entry of the
 * CL_JOURS_SEMAINE class. Each Obj getter hands that class's Code and the day's code to
 * CodeLibelleHelper.GetObject, and runs that lookup again on each read. The internal constructor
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
            public class CJourDeSemaine
            {
                internal CJourDeSemaine()
                {
                }

                /// <summary>
                /// Numbering starts with Monday as J1 and ends with Sunday as J7. .NET DayOfWeek
                /// gives Sunday 0 and Monday 1, so a conversion from it must map Sunday to 7. For
                /// example, DayOfWeek.Wednesday, value 3, becomes J3, and DayOfWeek.Sunday, value
                /// 0, becomes J7, not J0.
                /// </summary>
                public string CodeLundi { get { return "J1"; } }
                public string CodeMardi { get { return "J2"; } }
                public string CodeMercredi { get { return "J3"; } }
                public string CodeJeudi { get { return "J4"; } }
                public string CodeVendredi { get { return "J5"; } }
                public string CodeSamedi { get { return "J6"; } }
                public string CodeDimanche { get { return "J7"; } }
                
                /// <summary>
                /// The Obj properties follow the same Monday-to-Sunday order as the code strings
                /// above.
                /// </summary>
                public CodeLibelle ObjLundi
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_JOURS_SEMAINE.Code, CodeLundi); }
                }
                public CodeLibelle ObjMardi
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_JOURS_SEMAINE.Code, CodeMardi); }
                }
                public CodeLibelle ObjMercredi
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_JOURS_SEMAINE.Code, CodeMercredi); }
                }
                public CodeLibelle ObjJeudi
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_JOURS_SEMAINE.Code, CodeJeudi); }
                }
                public CodeLibelle ObjVendredi
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_JOURS_SEMAINE.Code, CodeVendredi); }
                }
                public CodeLibelle ObjSamedi
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_JOURS_SEMAINE.Code, CodeSamedi); }
                }
                public CodeLibelle ObjDimanche
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_JOURS_SEMAINE.Code, CodeDimanche); }
                }
            }

            
        }
    }
}

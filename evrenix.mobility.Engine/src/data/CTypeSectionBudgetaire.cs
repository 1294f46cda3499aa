/*
 * Maps five budget section codes, COURANT, GESTION, FRAIS, IMMO and AFFAIRE, to CodeLibelle
 * entries of the CL_TYPE_SECTION class. Each Obj getter passes that class's Code with the matching
 * code string to CodeLibelleHelper.GetObject, and repeats the lookup on every read. The internal
 * constructor keeps creation within this assembly.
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
            public class CTypeSectionBudgetaire
            {
                internal CTypeSectionBudgetaire()
                {
                }

                /// <summary>
                /// All these codes are whole words except IMMO. Compare against these properties
                /// rather than retyping the literals; because they are properties and not
                /// constants, they can't serve as switch case labels.
                /// </summary>
                public string CodeCourant { get { return "COURANT"; } }
                public string CodeGestion { get { return "GESTION"; } }
                public string CodeFrais { get { return "FRAIS"; } }
                public string CodeImmo { get { return "IMMO"; } }
                public string CodeAffaire { get { return "AFFAIRE"; } }

                public CodeLibelle ObjCourant
                {
                    // The SCodeClasse member used is CL_TYPE_SECTION, whose name doesn't match
                    // this class's name, so search for that member when tracing the stored
                    // entries.
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_SECTION.Code, CodeCourant); }
                }
                
                public CodeLibelle ObjGestion
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_SECTION.Code, CodeGestion); }
                }
                
                public CodeLibelle ObjFrais
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_SECTION.Code, CodeFrais); }
                }
                
                public CodeLibelle ObjImmo
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_SECTION.Code, CodeImmo); }
                }
                
                public CodeLibelle ObjAffaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_SECTION.Code, CodeAffaire); }
                }
            }

            
        }
    }
}

/*
 * Maps three codes, DUPLIQUER, PARTAGER and IGNORER, to CodeLibelle entries of the
 * CL_HERITAGE_FICHIER class. Each Obj getter pairs that class's Code with the matching Code
 * property when calling CodeLibelleHelper.GetObject, and repeats the lookup on every read.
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
            public class CHeritageFichier
            {
                internal CHeritageFichier()
                {
                }

                /// <summary>
                /// These codes are get-only properties that return literals, not constants, so they
                /// can't appear in switch case labels or attribute arguments.
                /// </summary>
                public string CodeDupliquer { get { return "DUPLIQUER"; } }
                public string CodePartager { get { return "PARTAGER"; } }
                public string CodeIgnorer { get { return "IGNORER"; } }
                
                public CodeLibelle ObjDupliquer
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_HERITAGE_FICHIER.Code, CodeDupliquer); }
                }
                public CodeLibelle ObjPartager
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_HERITAGE_FICHIER.Code, CodePartager); }
                }
                public CodeLibelle ObjIgnorer
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_HERITAGE_FICHIER.Code, CodeIgnorer); }
                }
            }

            
        }
    }
}

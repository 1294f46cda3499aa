/*
 * Maps three document type codes, MODSIGNITV, MODSIGNDEVIS and MODSIGNRELEVE, to CodeLibelle
 * entries of the CL_TYPE_DOC class. Each Obj getter calls CodeLibelleHelper.GetObject with that
 * class's Code and the matching string on every read. The internal constructor limits creation to
 * this assembly.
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
            public class CTypeDocument
            {
                internal CTypeDocument()
                {
                }

                /// <summary>
                /// All three codes share the MODSIGN prefix and differ only in their suffix, as
                /// MODSIGNDEVIS does from MODSIGNRELEVE. A test on the MODSIGN prefix therefore
                /// matches all three.
                /// </summary>
                public string CodeTypeModeleSignatureItv { get { return "MODSIGNITV"; } }
                public string CodeTypeModeleSignatureDevis { get { return "MODSIGNDEVIS"; } }
                public string CodeTypeModeleSignatureReleve { get { return "MODSIGNRELEVE"; } }

                public CodeLibelle ObjTypeModeleSignatureItv
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DOC.Code, CodeTypeModeleSignatureItv); }
                }

                public CodeLibelle ObjTypeModeleSignatureDevis
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DOC.Code, CodeTypeModeleSignatureDevis); }
                }

                public CodeLibelle ObjTypeModeleSignatureReleve
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DOC.Code, CodeTypeModeleSignatureReleve); }
                }
            }

            
        }
    }
}

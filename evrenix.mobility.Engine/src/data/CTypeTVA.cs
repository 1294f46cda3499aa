/*
 * Maps the two VAT type codes, DEBIT and ENCAIS, to CodeLibelle entries of the CL_TYPE_TVA class.
 * Each Objet getter calls CodeLibelleHelper.GetObject with that class's Code and the matching
 * string on every read.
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
            public class CTypeTVA
            {
                internal CTypeTVA()
                {
                }

                public string CodeDebit { get { return "DEBIT"; } }
                /// <summary>
                /// ENCAIS is six letters, not the full word, while DEBIT is spelled out in full.
                /// </summary>
                public string CodeEncaissement { get { return "ENCAIS"; } }

                public CodeLibelle ObjetDebit
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TVA.Code, CodeDebit); }
                }
                public CodeLibelle ObjetEncaissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TVA.Code, CodeEncaissement); }
                }
            }


        }
    }
}

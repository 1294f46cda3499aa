/*
 * Holds three code strings, OUI, NON and WARN, as get-only properties. The internal constructor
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
            public partial class CStockNegatifAutorise
            {
                internal CStockNegatifAutorise()
                {
                }

                public string CodeOui { get { return "OUI"; } }
                public string CodeNon { get { return "NON"; } }
                /// <summary>
                /// Unlike OUI and NON, this code is an English word, so it must be matched
                /// literally as WARN.
                /// </summary>
                public string CodeAvertissement { get { return "WARN"; } }
            }

            
        }
    }
}

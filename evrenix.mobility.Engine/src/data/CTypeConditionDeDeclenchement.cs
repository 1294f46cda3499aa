/*
 * Maps four codes, CAL, CPT, MES and ETAT, to CodeLibelle entries of the CL_TYPE_DECLENCHEMENT
 * class. Each Obj getter passes that class's Code with the matching code string to
 * CodeLibelleHelper.GetObject on every read. The internal constructor keeps creation inside this
 * assembly.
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
            public class CTypeConditionDeDeclenchement
            {
                internal CTypeConditionDeDeclenchement()
                {
                }

                public string CodeTypeCalendaire { get { return "CAL"; } }
                public string CodeTypeCompteur { get { return "CPT"; } }
                public string CodeTypeMesure { get { return "MES"; } }
                /// <summary>
                /// ETAT has four letters while the other three codes have three, so code length
                /// can't be assumed fixed in this class.
                /// </summary>
                public string CodeTypeEtat { get { return "ETAT"; } }
                
                public CodeLibelle ObjTypeCalendaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DECLENCHEMENT.Code, CodeTypeCalendaire); }
                }
                public CodeLibelle ObjTypeCompteur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DECLENCHEMENT.Code, CodeTypeCompteur); }
                }
                public CodeLibelle ObjTypeMesure
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DECLENCHEMENT.Code, CodeTypeMesure); }
                }

                public CodeLibelle ObjTypeEtat
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DECLENCHEMENT.Code, CodeTypeEtat); }
                }
            }

            
        }
    }
}

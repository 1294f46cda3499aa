/*
 * Maps eight units to short codes: piece, kilogram, litre, metre, hour, square metre, cubic metre
 * per second and kilovolt-ampere. Each code is resolved to a CodeLibelle entry of the
 * CL_UNITE_NORMALISEE class. Each Obj getter passes that class's Code with one code string to
 * CodeLibelleHelper.GetObject and repeats the lookup on every read. The internal constructor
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
            public class CUniteNormalisee
            {
                internal CUniteNormalisee()
                {
                }

                /// <summary>
                /// Piece is P and hour is H, so codes in this class range from one character to
                /// three, as in L against M3S.
                /// </summary>
                public string CodePiece { get { return "P"; } }
                public string CodeKilogramme { get { return "KG"; } }
                public string CodeLitre { get { return "L"; } }
                /// <summary>
                /// Metre is ML, not M, while square metre is M2, so a code can't be derived from
                /// the unit symbol alone.
                /// </summary>
                public string CodeMetre { get { return "ML"; } }
                public string CodeHeure { get { return "H"; } }
                public string CodeMetre2 { get { return "M2"; } }
                /// <summary>
                /// M3S and KVA are units in their own right, not multiples of the units above.
                /// Looking up either one returns its own entry, not a converted one.
                /// </summary>
                public string CodeMetre3Seconde { get { return "M3S"; } }
                public string CodeKiloVoltAmpere { get { return "KVA"; } }
                
                public CodeLibelle ObjPiece
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodePiece); }
                }
                public CodeLibelle ObjKilogramme
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodeKilogramme); }
                }
                public CodeLibelle ObjLitre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodeLitre); }
                }
                public CodeLibelle ObjMetre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodeMetre); }
                }
                public CodeLibelle ObjHeure
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodeHeure); }
                }
                public CodeLibelle ObjMetre2
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodeMetre2); }
                }
                public CodeLibelle ObjMetre3Seconde
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodeMetre3Seconde); }
                }
                public CodeLibelle ObjKiloVoltAmpere
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_NORMALISEE.Code, CodeKiloVoltAmpere); }
                }
            }

            
        }
    }
}

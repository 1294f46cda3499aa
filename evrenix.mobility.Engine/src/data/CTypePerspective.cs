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
            public class CTypePerspective
            {
                /// <summary>
                /// The internal constructor keeps creation inside this assembly.
                /// </summary>
                internal CTypePerspective()
                {
                }

                /// <summary>
                /// The codes are listed by meaning rather than by number. In numeric order they are
                /// P1 equipment family Evrenix, P2 equipment family, P3 article family Evrenix,
                /// P4 article family, P5 location, P6 free 1 and P7 free 2. When adding a code,
                /// check the full set to avoid reusing a number.
                /// </summary>
                public string CodeFamilleParcEvrenix { get { return "P1"; } }
                public string CodeFamilleParc { get { return "P2"; } }
                public string CodeLocalisation { get { return "P5"; } }
                public string CodeLibre1 { get { return "P6"; } }
                public string CodeLibre2 { get { return "P7"; } }
                public string CodeFamilleArticleEvrenix { get { return "P3"; } }
                public string CodeFamilleArticle { get { return "P4"; } }

                /// <summary>
                /// Unlike most lists, these getters use the prefix Objet rather than Obj. Each read
                /// performs a fresh lookup under the perspective type class code.
                /// </summary>
                public CodeLibelle ObjetFamilleParcEvrenix
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PERSPECTIVE.Code, CodeFamilleParcEvrenix); }
                }
                public CodeLibelle ObjetFamilleParc
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PERSPECTIVE.Code, CodeFamilleParc); }
                }
                public CodeLibelle ObjetFamilleArticleEvrenix
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PERSPECTIVE.Code, CodeFamilleArticleEvrenix); }
                }
                public CodeLibelle ObjetFamilleArticle
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PERSPECTIVE.Code, CodeFamilleArticle); }
                }
                public CodeLibelle ObjetLocalisation
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PERSPECTIVE.Code, CodeLocalisation); }
                }
                public CodeLibelle ObjetLibre1
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PERSPECTIVE.Code, CodeLibre1); }
                }
                public CodeLibelle ObjetLibre2
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PERSPECTIVE.Code, CodeLibre2); }
                }
            }


        }
    }
}

/*
 * Defines the codes of the CL_TYPE_ELEMENT_PARC class and resolves each one to its CodeLibelle
 * entry. Besides the eight paired typed codes, there are ten codes for concrete element kinds,
 * such as SURADRESSE, MAGASIN and ATELIERREP, and one more user-typed code, REPTYPEUS. Every Obj
 * getter passes the class's Code and exactly one code string to CodeLibelleHelper.GetObject, and
 * repeats the lookup on each read. The internal constructor limits creation to this assembly.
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
            public class CTypeElementParc
            {
                internal CTypeElementParc()
                {
                }

                /// <summary>
                /// The first four codes are the Evrenix-typed element kinds and the next four are
                /// the user-typed counterparts of the same kinds. Each pair differs only in its
                /// final letters, for example DESCTYPECO against DESCTYPEUS.
                /// </summary>
                public string CodeDescTypeEvrenix { get { return "DESCTYPECO"; } }
                /// <summary>
                /// No code in this class is longer than ten characters. STECHTYPEC and PIECETYPEC
                /// end in a single C, where DESCTYPECO and TECHTYPECO end in CO. The suffix
                /// therefore isn't uniform, and a code shouldn't be built by appending one.
                /// </summary>
                public string CodeSurTechTypeEvrenix { get { return "STECHTYPEC"; } }
                public string CodeTechTypeEvrenix { get { return "TECHTYPECO"; } }
                public string CodePieceTypeEvrenix { get { return "PIECETYPEC"; } }

                /// <summary>
                /// The user-typed suffix follows the same split: US for DESCTYPEUS and TECHTYPEUS,
                /// but a single U for STECHTYPEU and PIECETYPEU.
                /// </summary>
                public string CodeDescTypeUser { get { return "DESCTYPEUS"; } }
                public string CodeSurTechTypeUser { get { return "STECHTYPEU"; } }
                public string CodeTechTypeUser { get { return "TECHTYPEUS"; } }
                public string CodePieceTypeUser { get { return "PIECETYPEU"; } }

                /// <summary>
                /// These ten codes name concrete element kinds, not typed variants. They range from
                /// seven characters, as in ADRESSE, to ten, as in SURADRESSE and PIECERECHA.
                /// </summary>
                public string CodeSurAdresse { get { return "SURADRESSE"; } }
                public string CodeAdresse { get { return "ADRESSE"; } }
                public string CodeSurTech { get { return "SURTECH"; } }
                public string CodePieceRechange { get { return "PIECERECHA"; } }
                public string CodeTechMachine { get { return "TECHMACHIN"; } }
                public string CodeMagasin { get { return "MAGASIN"; } }
                public string CodeAtelierFabrication { get { return "ATELIERFAB"; } }
                public string CodeAtelierReparation { get { return "ATELIERREP"; } }
                public string CodeFabricable { get { return "FABRICABLE"; } }
                public string CodeReparable { get { return "REPARABLE"; } }

                /// <summary>
                /// REPTYPEUS is the only user-typed code outside the first eight, and nothing in
                /// this class pairs it with a typed counterpart.
                /// </summary>
                public string CodeReparableTypeUser { get { return "REPTYPEUS"; } }

                /// <summary>
                /// The Obj properties follow the same order as the code strings, each pairing the
                /// CL_TYPE_ELEMENT_PARC Code with one of them.
                /// </summary>
                public CodeLibelle ObjDescTypeEvrenix
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeDescTypeEvrenix); }
                }
                public CodeLibelle ObjSurTechTypeEvrenix
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeSurTechTypeEvrenix); }
                }
                public CodeLibelle ObjTechTypeEvrenix
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeTechTypeEvrenix); }
                }
                public CodeLibelle ObjPieceTypeEvrenix
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodePieceTypeEvrenix); }
                }
                public CodeLibelle ObjDescTypeUser
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeDescTypeUser); }
                }
                public CodeLibelle ObjSurTechTypeUser
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeSurTechTypeUser); }
                }
                public CodeLibelle ObjTechTypeUser
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeTechTypeUser); }
                }
                public CodeLibelle ObjPieceTypeUser
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodePieceTypeUser); }
                }
                
                /// <summary>
                /// The lookup is repeated on every read, so reading the same Obj property in a loop
                /// makes one GetObject call per read.
                /// </summary>
                public CodeLibelle ObjSurAdresse
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeSurAdresse); }
                }

                public CodeLibelle ObjAdresse
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeAdresse); }
                }
                
                public CodeLibelle ObjSurTech
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeSurTech); }
                }
                
                public CodeLibelle ObjPieceRechange
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodePieceRechange); }
                }
                
                public CodeLibelle ObjTechMachine
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeTechMachine); }
                }
                
                public CodeLibelle ObjMagasin
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeMagasin); }
                }
                
                public CodeLibelle ObjAtelierFabrication
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeAtelierFabrication); }
                }
                
                public CodeLibelle ObjAtelierReparation
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeAtelierReparation); }
                }

                public CodeLibelle ObjFabricable
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeFabricable); }
                }

                public CodeLibelle ObjReparable
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeReparable); }
                }

                /// <summary>
                /// Adding a code takes both a Code property and an Obj getter in this form, because
                /// nothing here derives one from the other.
                /// </summary>
                public CodeLibelle ObjReparableTypeUser
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PARC.Code, CodeReparableTypeUser); }
                }

            }

            
        }
    }
}

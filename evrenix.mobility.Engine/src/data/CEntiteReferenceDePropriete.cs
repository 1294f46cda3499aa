/*
 * Resolves the entity kinds of the CL_ENTITE_REF_PROP code class into CodeLibelle entries. Each
 * Obj property hands SCodeClasse.CL_ENTITE_REF_PROP.Code and the value of the same-named Code
 * member of this partial class to CodeLibelleHelper.GetObject, so the result depends only on those
 * two strings. No instance state is kept, and every read repeats the lookup.
 */
namespace data
{
    using dao;

    public partial class Referentiel
    {
    public partial class CCodeLibelle
	{
		public partial class CEntiteReferenceDePropriete
		{
            #region Constructeur

            #endregion

            #region Variables

            #endregion

            #region Propriétés

			/// <summary>
			/// Example: ObjMagasin calls GetObject(CL_ENTITE_REF_PROP.Code, CodeMagasin). The
			/// result follows whatever string CodeMagasin holds, so editing that code moves the
			/// lookup to a different entry.
			/// </summary>
			public CodeLibelle ObjMagasin
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeMagasin); }
			}
			public CodeLibelle ObjArticle
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeArticle); }
			}
			public CodeLibelle ObjActivite
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeActivite); }
			}
			public CodeLibelle ObjInventaire
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeInventaire); }
			}
			public CodeLibelle ObjDemandeSortieMagasin
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeDemandeSortieMagasin); }
			}
			public CodeLibelle ObjContrat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeContrat); }
			}
			public CodeLibelle ObjSectionBudgetaire
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeSectionBudgetaire); }
			}
			public CodeLibelle ObjCompteGeneral
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeCompteGeneral); }
			}
            /// <summary>
            /// ObjPersonne follows the same pattern as its neighbours; all 21 Obj properties here
            /// use the CL_ENTITE_REF_PROP class code.
            /// </summary>
            public CodeLibelle ObjPersonne
            {
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodePersonne); }
            }
			public CodeLibelle ObjFamilleArticle
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeFamilleArticle); }
			}
			public CodeLibelle ObjFamilleParc
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeFamilleParc); }
			}
			public CodeLibelle ObjCompteurMesure
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeCompteurMesure); }
			}
			public CodeLibelle ObjOperationMaintenance
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeOperationMaintenance); }
			}
			public CodeLibelle ObjElementParc
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeElementParc); }
			}
			public CodeLibelle ObjEtablissement
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeEtablissement); }
			}
			/// <summary>
			/// ObjDevis and ObjCommandeVente share their names with properties of
			/// CEntiteReferenceDeMessage, but they look up under a different class code and so
			/// resolve in a separate list.
			/// </summary>
			public CodeLibelle ObjDevis
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeDevis); }
			}
			public CodeLibelle ObjCommandeVente
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeCommandeVente); }
			}
			public CodeLibelle ObjLivraisonVente
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeLivraisonVente); }
			}
			public CodeLibelle ObjFactureVente
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeFactureVente); }
			}
			public CodeLibelle ObjDocument
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeDocument); }
			}
			/// <summary>
			/// Adding an entity here takes a Code member plus an Obj property that uses
			/// CL_ENTITE_REF_PROP; any other class code would search the code string in another
			/// list.
			/// </summary>
			public CodeLibelle ObjRessource
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_PROP.Code, CodeRessource); }
			}

            #endregion
        }
	}
    }
}

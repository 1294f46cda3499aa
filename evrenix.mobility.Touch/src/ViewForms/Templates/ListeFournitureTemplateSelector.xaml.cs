/*
 * Picks a supply row template from the Persistent object inside a FournitureModel. The purchase
 * order line test runs first and returns TemplateLigneCommandeAchat. Next, a stock issue line that
 * still has quantity not reintegrated gets TemplateSortieStock. Anything else, including other
 * Persistent types, gets TemplateDefault.
 */
using dao;
using static data.Referentiel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of object  FournitureModel.Persistent to be displayed
    /// </summary>
    [ContentProperty("Templates")]
    public class ListeFournitureTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateDefault { get; set; }
        public DataTemplate TemplateLigneCommandeAchat { get; set; }
        public DataTemplate TemplateSortieStock { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            FournitureModel modele = item as FournitureModel;

            // RealiserCommandeAchat => RDMCH
            LigneCommandeAchat ligneAchat = modele.Persistent as LigneCommandeAchat;
            // All conditions must hold: the header must exist, its StatutId must be one of the
            // three listed order codes, and the line's own StatutId must be CodeNonReceptionnee. A
            // line under any other header status falls through to the stock check.
            if (ligneAchat != null && ligneAchat.Entete != null &&
                (ligneAchat.Entete.StatutId == Statuts.CommandeAchat.CodeAttenteAR
                 || ligneAchat.Entete.StatutId == Statuts.CommandeAchat.CodeEnCours
                 || ligneAchat.Entete.StatutId == Statuts.CommandeAchat.CodeSoldeeReceptionnee)
                 && ligneAchat.StatutId == Statuts.LigneCommandeAchat.CodeNonReceptionnee)
            {
                return TemplateLigneCommandeAchat;
            }

            //ReintegrerMateriel
            LigneDepense ligneStock = modele.Persistent as LigneDepense;

            // TypeMouvement?.Code is null when TypeMouvement is null, so the comparison is false
            // instead of throwing. Realise must also be true. For example, QuantiteAchatVente 10
            // with QuantiteReintegree 4 selects TemplateSortieStock, but 10 with 10 does not.
            if (ligneStock != null && ligneStock.Realise && ligneStock.TypeMouvement?.Code == CodeLibelles.TypeMouvement.CodeT20SortieDeStock
                && ligneStock.QuantiteAchatVente > ligneStock.QuantiteReintegree)
            {
                return TemplateSortieStock;
            }

            return TemplateDefault;
        }

    }
}

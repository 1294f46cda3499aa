/*
 * Chooses a reading row template from a ReleveCompteurViewModel's TypeReleve. Boolean readings get
 * TemplateReleveBool, Compteur readings get TemplateReleveCompteur, and any other type gets
 * TemplateReleveDefault.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of controlPerYear to be displayed 
    /// </summary>
    [ContentProperty("Templates")]
    public class ListeRapportRelevesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateReleveDefault { get; set; }
        public DataTemplate TemplateReleveCompteur { get; set; }
        public DataTemplate TemplateReleveBool { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ViewModels.Releve.ReleveCompteurViewModel modele = item as ViewModels.Releve.ReleveCompteurViewModel;
            if (modele.TypeReleve == ViewModels.Releve.TypeReleve.Boolean)
            {
                return TemplateReleveBool;
            }
            else if (modele.TypeReleve == ViewModels.Releve.TypeReleve.Compteur)
            {
                return TemplateReleveCompteur;
            }
            // Reached for every TypeReleve value other than Boolean and Compteur.
            return TemplateReleveDefault;
        }

    }
}

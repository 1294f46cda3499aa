/*
 * Picks a row template for an EtablissementModel. A null Tag selects the placeholder
 * TemplateAucunElement, and otherwise InSelectionMode switches between TemplateSelection and
 * TemplateListe. Any exception, as when the item is not an EtablissementModel, yields a null
 * template.
 */
using evrenix.mobility.Touch.Models;
using static data.Referentiel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [ContentProperty("Templates")]
    public class ListeReceptionnerAchatTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateListe { get; set; }
        public DataTemplate TemplateSelection { get; set; }

        public DataTemplate TemplateAucunElement { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                EtablissementModel modele = item as EtablissementModel;
                // Tag is checked before InSelectionMode, so an item without a Tag shows
                // TemplateAucunElement even in selection mode.
                if (modele.Tag == null)
                {
                    return TemplateAucunElement;
                }
                return modele.InSelectionMode ? TemplateSelection : TemplateListe;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}

/*
 * Picks the display template for one form-complement row from its view model. Header rows come
 * first; other rows go by their property type code, and id-typed properties split on their Format
 * between the enum and entity templates. Any code not matched falls back to StringTemplate. The
 * templates are assigned through the properties below, and any left unassigned is returned as
 * null.
 */
using System;
using System.Linq;
using static data.Referentiel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// Explicitly defined DataTemplate, one per value of the enum Description.Entity.TypePropriete.Code 
    /// </summary>
    [ContentProperty("Templates")]
    public class ComplementDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate BoolTemplate { get; set; }
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate DateTimeTemplate { get; set; }
        public DataTemplate IntTemplate { get; set; }
        public DataTemplate DecimalTemplate { get; set; }
        public DataTemplate EnumTemplate { get; set; }
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate EntiteTemplate { get; set; }
        /// <summary>
        /// Conditions are tested in order and the first match wins. Every non-header branch reads
        /// DescriptionModel.Entity.TypePropriete.Code, so a null anywhere on that path throws.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A failed cast leaves modelView null, so a non-FormComplementsViewModel item throws
            // on the next line.
            ViewModels.Complements.FormComplementsViewModel modelView = item as ViewModels.Complements.FormComplementsViewModel;
            // Headers are checked before the property type, so a header needs no DescriptionModel.
            if (modelView.IsHeader)
                return HeaderTemplate;
            else if (modelView.DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeBool)
                return BoolTemplate;
            else if (modelView.DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeDate)
                return DateTimeTemplate;
            else if (modelView.DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeInt)
                return IntTemplate;
            else if (modelView.DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeDecimal)
                return DecimalTemplate;
            else if (modelView.DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeEnum)
                return EnumTemplate;
            else if (modelView.DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeText)
                return TextTemplate;
            else if (modelView.DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeId)
            {
                // A null Format counts as false through ?? and gives EntiteTemplate. A Format
                // containing "CODELIBELLE|" gets the enum template.
                if (modelView.DescriptionModel.Entity.Format?.Contains("CODELIBELLE|") ?? false)
                    return EnumTemplate;
                else
                    return EntiteTemplate;
            }
            else
                return StringTemplate;
        }
    }
}

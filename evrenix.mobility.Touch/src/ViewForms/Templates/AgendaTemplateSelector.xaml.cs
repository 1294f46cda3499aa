/*
 * Picks the agenda row template for an AgendaDataViewModel item from the InterventionModel it
 * wraps. Time-sheet rows are split by State into activity, bonus and clocking templates. Other
 * rows get the informational message template when MessageInformatif is set, and otherwise go by
 * State. Template properties are assigned from XAML, and any left unset makes its branch return
 * null.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// Explicitly defined DataTemplate, one per value of the enum InterventionModel.TypeAgendaLigne 
    /// </summary>
    [ContentProperty("Templates")]
    public class AgendaTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateMessageInformatif { get; set; }
        public DataTemplate TemplateAdresseIntervention { get; set; }
        public DataTemplate TemplateActivite { get; set; }
        public DataTemplate TemplatePointageAFaire { get; set; }
        public DataTemplate TemplateFeuilleTempsPointage { get; set; }
        public DataTemplate TemplateFeuilleTempsBilan { get; set; }
        public DataTemplate TemplateFeuilleTempsPrime { get; set; }
        public DataTemplate TemplateFeuilleTempsActivite { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            InterventionModel model = ((ViewModels.AgendaDataViewModel)item).Model;
            // FeuilleTemps is tested before MessageInformatif, and every path in this block
            // returns, so a time-sheet row never reaches the message check even when it is
            // informational.
            if (((ViewModels.AgendaDataViewModel)item).FeuilleTemps)
            {
                switch (model.State)
                {
                    // In a time sheet, ACompleter gets TemplateFeuilleTempsActivite, whereas
                    // outside one the same state gets TemplateActivite.
                    case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.ACompleter:
                        return TemplateFeuilleTempsActivite;

                    case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.Prime:
                    case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.PrimeSensible:
                        return TemplateFeuilleTempsPrime;

                    // Every other state, including ControlePaie and Validee, shows the clocking
                    // template when the row is a time sheet.
                    default:
                        return TemplateFeuilleTempsPointage;
                }
            }
            if (model.MessageInformatif)
            {
                return TemplateMessageInformatif;
            }
            // Reached only for rows that are neither time sheets nor informational.
            switch (model.State)
            {
                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.ACompleter:
                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.ControlePaie:
                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.Validee:
                    return TemplateActivite;

                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.Absence:
                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.Conge:
                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.Deplacement:
                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.Astreinte:
                    return TemplateMessageInformatif;

                case ViewModels.Feuille_Temps.EtatFeuilleDeTemps.PtgAtelier:
                    return TemplateAdresseIntervention;

                // Prime, PrimeSensible and any unlisted state land here outside a time sheet.
                default:
                    return TemplatePointageAFaire;

            }
        }

    }
}

/*
 * Loads a XAML resource dictionary of list row templates, then rewires the loaders of four keyed
 * data templates so each builds its rows from another template in this dictionary or from a method
 * in code.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeRapportRelevesTemplates : ResourceDictionary
    {
        public ListeRapportRelevesTemplates()
        {
            // Must come first: the lookups by key below read resources that only exist once the
            // XAML is loaded.
            InitializeComponent();
            // Runs before the template rewiring, which reads this dictionary by key.
            AddListeRelevesTemplate();
            // The rows are built in code: the report (its XAML template), the free, meter and yes/no readings.
            ((IDataTemplate)this["listeRapportReleve-template-rapport"]).LoadTemplate = ((DataTemplate)this["LoadDataTemplate"]).CreateContent;
            ((IDataTemplate)this["listeRapportReleve-template-default"]).LoadTemplate = CreateReleveViewCell;
            ((IDataTemplate)this["listeRapportReleve-template-compteur"]).LoadTemplate = new ReleveCellTemplate { parentValues = new object[] { this } }.LoadDataTemplate;
            ((IDataTemplate)this["listeRapportReleve-template-bool"]).LoadTemplate = ((DataTemplate)this["ListeRelevesTemplate"]).CreateContent;
        }


    }
}

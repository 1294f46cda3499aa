/*
 * Provides the parameterless constructor for the partial ListeInterventionView page, whose only
 * work is building the layout compiled from its XAML.
 */
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Engine.Interfaces;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using ZenriVan;
using ZenriVan.Extensions;
using ZenriVan.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Intervention;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeInterventionView : ContentPage, IBasePage
    {
        public ListeInterventionView()
        {
            // Builds the page's XAML layout; any code that touches named controls must run after
            // this call, or those controls are still null.
            InitializeComponent();
        }
    }
}

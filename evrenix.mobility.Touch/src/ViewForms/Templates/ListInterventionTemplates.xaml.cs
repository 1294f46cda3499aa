/*
 * Resource dictionary of templates whose tap handler opens the FicheParcViewModel page for the
 * tapped ElementParc.
 */
using evrenix.mobility.Touch.ViewModels.Parc;
using dao;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListInterventionTemplates : ResourceDictionary
    {
        public ListInterventionTemplates()
        {
            // Off the main thread, the templates load only after the constructor returns.
            MainThread.BeginInvokeOnMainThread(() => InitializeComponent());
        }

        private void GoToAdresse(object sender, EventArgs e)
        {
            TappedEventArgs clic = e as TappedEventArgs;

            // A null tap parameter opens nothing; any other value must be an ElementParc or the
            // cast throws.
            if (clic.Parameter != null)
                AbstractAppManager.Instance.PresentContentPage<FicheParcViewModel>((ElementParc)clic.Parameter,false);
        }
    }
}

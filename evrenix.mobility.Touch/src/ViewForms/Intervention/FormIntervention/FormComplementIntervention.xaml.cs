/*
 * Shows an intervention's complements and ties the page's lifecycle to a
 * FormInterventionViewModel. When that view model becomes the binding context, the page listens to
 * its property changes, calls UnsubscribeComplements on it, then runs OnAppearing at once so
 * complements load and message subscriptions start. OnDisappearing unsubscribes the messages
 * again. Each time ComplementsDataSource changes, the page looks for complement codes that occur
 * more than once and reports them to App Center and the Diagnostic log; the list itself is not
 * changed.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using ZenriVan;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using tools;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormComplementIntervention : ContentPage, IBasePage
    {
        public FormComplementIntervention()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
            }
        }

        public FormComplementIntervention(FormInterventionViewModel vm)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
            }
            // Setting the context here raises OnBindingContextChanged, which wires up the view
            // model.
            BindingContext = vm;
        }

        FormInterventionViewModel currentViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context type leaves currentViewModel as it was.
            if (BindingContext != null && BindingContext is FormInterventionViewModel)
            {
                currentViewModel = (FormInterventionViewModel)BindingContext;
                currentViewModel.PropertyChanged += CurrentViewModel_PropertyChanged;
                currentViewModel.UnsubscribeComplements();
                // Loads complements as soon as the context is set, without waiting for the page to
                // actually appear.
                OnAppearing();
            }
        }

        private void CurrentViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to ComplementsDataSource that leaves one or more items is checked; a
            // null source counts as zero.
            if (e.PropertyName.Equals(nameof(currentViewModel.ComplementsDataSource)) && (currentViewModel.ComplementsDataSource?.Count ?? 0) > 0)
            {
                // Items whose description or code is null are left out.
                List<string> relPropList = currentViewModel.ComplementsDataSource.Where(x => x.DescriptionModel?.Code != null).Select(x => x.DescriptionModel.Code).ToList();
                // With fewer than two codes, no duplicate is possible.
                if (relPropList.Count() > 1)
                {
                    //vérifier si on a doublon
                    bool isUnique = relPropList.Distinct().Count() == relPropList.Count();
                    if (!isUnique)
                    {
                        //détecter ceux en doublon
                        List<string> uniqueList = new List<string>(relPropList.Distinct());
                        // Removing one occurrence of each distinct code leaves only the extra
                        // copies: for [A, B, A, C, A] the list becomes [A, A].
                        foreach (string itemToRemove in uniqueList)
                        {
                            //il doit quand même en rester un car il correspond une relprop unique
                            relPropList.Remove(relPropList.FirstOrDefault(x => x == itemToRemove));
                        }

                        string sList = string.Empty;
                        // Empty codes are skipped, so for [A, A] the text is "A/A/"; a code seen n
                        // times is listed n-1 times.
                        foreach (string item in relPropList.Where(x => !string.IsNullOrEmpty(x)))
                        {
                            sList += item + "/";
                        }

                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("RelProp en pls exmplaires : " + sList);
                        sb.AppendLine("StackTrace : " + Environment.StackTrace);

                        // Sent as a handled error carrying the duplicate list and the current
                        // stack trace as properties.
                        Crashes.TrackError
                        (
                            new Exception(),
                            new System.Collections.Generic.Dictionary<string, string>
                            {
                                {"RelProp en pls exmplaires", sList},
                                {"StackTrace", Environment.StackTrace}
                            }
                        );

                        Diagnostic.Log(Diagnostic.ELevelLog.Context, "Compléments en double", sb.ToString());
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (currentViewModel != null)
            {
                currentViewModel.LoadComplements(false);
                currentViewModel.MessageSubscribe();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (currentViewModel != null)
            {
                // Stops message handling while the page is hidden; OnAppearing subscribes again.
                currentViewModel.MessageUnsubscribe();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // On tablets, 20 units of padding go on both left and right and none on top or bottom;
            // other devices get no padding.
            complementsContent.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(20, 0) : new Thickness(0);
        }

        /// <summary>
        /// Permet d'appeler l'intérieur de la méthode OnAppearing
        /// </summary>
        public void ApplyOnAppearing()
        {
            // Also reloads complements and subscribes to messages when a view model is set.
            OnAppearing();
        }
    }
}

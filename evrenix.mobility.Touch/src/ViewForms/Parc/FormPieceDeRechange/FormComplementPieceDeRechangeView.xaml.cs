/*
 * Page that, once bound to a FormComplementPieceDeRechangeViewModel, loads its complements and
 * subscribes it to messages whenever the page appears, and unsubscribes when the page disappears.
 * A first binding that arrives after the page is shown runs the appearing logic itself.
 */
using evrenix.mobility.Touch.ViewModels.Parc.FormPieceDeRechange;
using evrenix.mobility.Touch.ViewModels.Parc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormPieceDeRechange
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormComplementPieceDeRechangeView : ContentPage, IBasePage
    {
        /// <summary>
        /// Null until a matching view model is bound.
        /// </summary>
        private FormComplementPieceDeRechangeViewModel _currentViewModel;

        public FormComplementPieceDeRechangeView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is FormComplementPieceDeRechangeViewModel viewModel)
            {
                // Only the first binding replays appearing, because the page may already be
                // visible; later rebinds just swap the model.
                var shouldApplyOnAppearing = _currentViewModel == null;

                _currentViewModel = (FormComplementPieceDeRechangeViewModel)BindingContext;

                if (shouldApplyOnAppearing)
                    OnAppearing();
            }
            else
                BindingContext = null;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_currentViewModel != null)
            {
                // Each appearance reloads before subscribing.
                _currentViewModel.LoadComplementsCommand.Execute(null);
                _currentViewModel.MessageSubscribe();
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Balances the subscribe done in OnAppearing.
            _currentViewModel?.MessageUnsubscribe();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Tablets get 20 units of horizontal padding and no vertical padding.
            complementsContent.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(20,0) : new Thickness(0);
        }
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }

}

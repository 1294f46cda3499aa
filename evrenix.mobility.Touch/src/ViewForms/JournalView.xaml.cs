/*
 * A Xamarin.Forms page that shows a journal list and asks its JournalViewModel to refresh each
 * time the page appears and each time IsLoading turns back to false. The views for each item of
 * listeFichiers are built in code by LoadDataTemplate: a white vertical stack holding a bar
 * coloured by BackColor, one line with SubTitle, Title and Date, and an italic Description.
 * ApplyOnAppearing lets outside callers run the same refresh path as OnAppearing.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.UIKit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalView : ContentPage, IBasePage
    {
        public JournalView()
        {
            InitializeComponent();
            // Set after InitializeComponent, since listeFichiers only exists once the XAML is
            // loaded; the DataTemplate calls LoadDataTemplate for each item, so every item gets
            // its own new views.
            BindableLayout.SetItemTemplate(listeFichiers, new DataTemplate(LoadDataTemplate));
        }

        protected override void OnAppearing()
        {
            // The ?. makes this a no-op when the binding context is null or is not a
            // JournalViewModel.
            base.OnAppearing();
            (BindingContext as ViewModels.Journal.JournalViewModel)?.RefreshPageCommand.Execute(null);
        }

        /// <summary>
        /// A job started from this page ends (IsLoading set back: a sync, the logs sent): the journal
        /// is read again, so "Derniere synchro" tells of the sync it ran.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ViewModels.Journal.JournalViewModel vm)
                vm.PropertyChanged += (sender, e) =>
                {
                    // Only the change of IsLoading to false refreshes; setting it to true or
                    // changing any other property is ignored.
                    if (e.PropertyName == nameof(vm.IsLoading) && !vm.IsLoading)
                        vm.RefreshPageCommand.Execute(null);
                };
        }

        private object LoadDataTemplate()
        {
            var stackparentlayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Spacing = 0,
            };
            // Visibility of the whole item follows Description through the converter, looked up
            // from the app resources each time an item is built, so that key must be defined
            // there.
            var bindingIsVisible = new Binding("Description", BindingMode.Default)
            {
                Converter = (IValueConverter)App.Current.Resources["StringEmptyBooleanConverter"],
            };
            stackparentlayout.SetBinding(VisualElement.IsVisibleProperty, bindingIsVisible);
            BoxView bv = new BoxView()
            {
                WidthRequest = 5,
            };
            // The bar's colour comes from each item's BackColor.
            bv.SetBinding(BoxView.BackgroundColorProperty, new Binding("BackColor"));
            stackparentlayout.Children.Add(bv);
            var stackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 5, 5, 5),
            };
            Label label = new Label()
            {
                FontFamily = (string)Application.Current.Resources["RegularFont"],
                FontSize = (double)Application.Current.Resources["MediumTextSize"],
                TextColor = (Color)Application.Current.Resources["BlueMarineEvrenix"]
            };
            // Spans give SubTitle, Title and Date on one line with single spaces between them,
            // e.g. "A B C".
            Span span = new Span();
            span.SetBinding(Span.TextProperty, new Binding("SubTitle"));
            FormattedString formattedString = new FormattedString();
            formattedString.Spans.Add(span);
            formattedString.Spans.Add(new Span()
            {
                Text = " "
            });
            span = new Span();
            span.SetBinding(Span.TextProperty, new Binding("Title"));
            formattedString.Spans.Add(span);
            formattedString.Spans.Add(new Span()
            {
                Text = " "
            });
            span = new Span();
            span.SetBinding(Span.TextProperty, new Binding("Date"));
            formattedString.Spans.Add(span);
            label.FormattedText = formattedString;
            stackLayout.Children.Add(label);
            // The variable is reused for the second label; the first is already added to
            // stackLayout.
            label = new Label()
            {
                FontFamily = (string)Application.Current.Resources["RegularFontItalic"],
                FontSize = (double)Application.Current.Resources["DefaultTextSize"],
                TextColor = (Color)Application.Current.Resources["GrayEvrenix"]
            };
            label.SetBinding(Label.TextProperty, new Binding("Description"));
            stackLayout.Children.Add(label);
            stackparentlayout.Children.Add(stackLayout);

            return stackparentlayout;
        }
        /// <summary>
        /// Gives IBasePage callers a public way into the protected OnAppearing, running the base
        /// call and the refresh.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}

/*
 * Loads this page's XAML at runtime and binds the named fields to the elements it declares. It
 * also builds the row template used to list intervenants and looks up style resources for it. Each
 * row forwards taps to the page's view model, passing the row item's Persistent value. Resources
 * are looked up on the page first, then on the running application, so the template depends on
 * both dictionaries being populated when rows are created.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Pointage
{
    public partial class FormPointageView : ContentPage, IBasePage
    {
        #region Local Methods

        private void __InitComponentRuntime()
        {
            // The XAML must be loaded before the FindByName calls, because they search the element
            // tree it builds. A name missing from the XAML leaves its field unassigned.
            this.LoadFromXaml(typeof(FormPointageView));
            page = this.FindByName<AbsoluteLayout>("page");
            content = this.FindByName<StackLayout>("content");
            Demandeur = this.FindByName<CustomTappedStackLayout>("Demandeur");
            DateButeeResponseTime = this.FindByName<CustomTimePicker>("DateButeeResponseTime");
            picker_duree = this.FindByName<CustomTimeSpanPicker>("picker_duree");
            switch_realise = this.FindByName<Switch>("switch_realise");
            ALire = this.FindByName<StackLayout>("ALire");
            switch_astreinte = this.FindByName<Switch>("switch_astreinte");
            DescriptifDemande = this.FindByName<StackLayout>("DescriptifDemande");
            DescriptifDemandeResponse = this.FindByName<CustomBorderedEditor>("DescriptifDemandeResponse");
            DescriptifCompteRendu = this.FindByName<StackLayout>("DescriptifCompteRendu");
            DescriptifCompteRenduResponse = this.FindByName<CustomBorderedEditor>("DescriptifCompteRenduResponse");
            sl_buttons = this.FindByName<StackLayout>("sl_buttons");
        }

        private DataTemplate CreateIntervenantTemplate()
        {
            // The factory runs once per row, so each row gets its own layout, icon and label
            // instances.
            return new DataTemplate(() =>
            {
                var intervenant = new CustomTappedStackLayout
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(10),
                    TappedBackgroundColor = (Color)FindResource("GrisClair4"),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The source is the page rather than the row, so the path reaches the page's
                // BindingContext instead of the item. The page field must already be set by
                // __InitComponentRuntime when a row is built.
                intervenant.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.SelectIntervenantCommand", source: page));
                // Relative to the row's own BindingContext, so the command receives that item's
                // Persistent value.
                intervenant.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Persistent"));

                var line = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Spacing = 1,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                IMarkupExtension<FileImageSource> userIcon = new FileImageExtension { Path = "fa_user.png" };
                var icon = new ImageButton
                {
                    Source = userIcon.ProvideValue(null),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 20,
                    Margin = new Thickness(0, 0, 10, 0)
                };
                line.Children.Add(icon);

                // GrisClair4, RegularFont and MediumTextSize must resolve, because unboxing null
                // to Color or double throws.
                var title = new Label
                {
                    TextColor = Color.Black,
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize")
                };
                // If UpperFirstCharConverter is not found, the cast yields null and Title is shown
                // unconverted.
                title.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                line.Children.Add(title);

                intervenant.Children.Add(line);
                return intervenant;
            });
        }

        /// <summary>
        /// Page-level entries take precedence over application-level ones with the same key.
        /// Returns null when neither dictionary holds the key or both are null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        #endregion Local Methods
    }
}

/*
 * Builds the list cell for moving a repairable item entirely in code: a rounded frame holding a
 * read-only origin/repairable row, a separator and a tappable destination row. Value labels and
 * icons bind to properties of the item the list assigns to the cell. Enabling, arrow visibility
 * and the destination command instead bind with the page as source, reaching the page's view model
 * through "BindingContext.…". The helper methods give the labels, icons, arrows and triggers their
 * shared styling. GetStaticResource looks in the page's resources first, then the application's;
 * keys later cast to Color or double must resolve to such a value, or the cast throws.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Releve;

using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    public partial class FormDeplacementReparableView : ContentPage, IBasePage
    {
        /// <summary>
        /// The cell gets no binding context here, so paths such as "ParcClientReparableLibelle" and
        /// "ReparableTitle" resolve against whatever item the list hands the cell. The top row
        /// stacks four lines: origin legend, client park icon and label, repairable legend,
        /// repairable icon and title.
        /// </summary>
        private ViewCell CreateReparableCell()
        {
            var origineLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            origineLayout.Children.Add(CreateLegendLabel(Trad.origine));

            var parcClientIcon = CreateIcon();
            // The client park icon comes from the item, unlike the repairable icon below, which is
            // a fixed file.
            parcClientIcon.SetBinding(Image.SourceProperty, "ParcClientReparableIcone");
            var parcClientLabel = CreateValueLabel("ParcClientReparableLibelle", "selectReparable");
            // The label turns GrayEvrenix whenever the page's IsSelectReparableEnabled is false,
            // so the greyed text matches the disabled row.
            parcClientLabel.Triggers.Add(CreateDisabledTrigger());
            var parcClientLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            parcClientLayout.Children.Add(parcClientIcon);
            parcClientLayout.Children.Add(parcClientLabel);

            var reparableLegendLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            reparableLegendLayout.Children.Add(CreateLegendLabel(Trad.reparable));

            var reparableIcon = CreateIcon();
            // Goes through FileImageExtension.ProvideValue to get the same FileImageSource the
            // XAML markup extension would give. The cast picks the typed generic overload, and the
            // null service provider is passed as is.
            reparableIcon.Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "typeElementParc_REPARABLE.png" }).ProvideValue(null);
            var reparableLabel = CreateValueLabel("ReparableTitle", "selectReparable");
            reparableLabel.Triggers.Add(CreateDisabledTrigger());
            var reparableTitleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            reparableTitleLayout.Children.Add(reparableIcon);
            reparableTitleLayout.Children.Add(reparableLabel);

            var reparableContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };
            reparableContent.Children.Add(origineLayout);
            reparableContent.Children.Add(parcClientLayout);
            reparableContent.Children.Add(reparableLegendLayout);
            reparableContent.Children.Add(reparableTitleLayout);

            var reparableArrow = CreateArrowLabel();
            // Bound to the same page flag as the row's IsEnabled, so when selection is off the
            // arrow disappears and the row ignores taps together.
            reparableArrow.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsSelectReparableEnabled", source: this));

            // No Command is bound on this row, unlike the destination row. Tapping it only changes
            // the background to GrisClair4 while enabled.
            var reparableLayout = new CustomTappedStackLayout
            {
                StyleId = "Reparable",
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10),
                BackgroundColor = Color.White,
                TappedBackgroundColor = (Color)GetStaticResource("GrisClair4"),
                IsVisible = true
            };
            reparableLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsSelectReparableEnabled", source: this));
            reparableLayout.Children.Add(reparableContent);
            reparableLayout.Children.Add(reparableArrow);

            var separator = new BoxView
            {
                IsVisible = true,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)GetStaticResource("LightGrayEvrenix"),
                Margin = new Thickness(0)
            };

            var requiredLabel = new Label
            {
                Text = "* ",
                IsVisible = true,
                Style = (Style)GetStaticResource("formLegend")
            };
            // The asterisk next to the destination legend switches to FormNotValidColor when the
            // StringIsNullOrEmptyConverter result for the item's Description matches "True".
            // Otherwise it keeps the formLegend style colour.
            var requiredTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Description", converter: (IValueConverter)GetStaticResource("StringIsNullOrEmptyConverter")),
                Value = "True"
            };
            requiredTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("FormNotValidColor") });
            requiredLabel.Triggers.Add(requiredTrigger);

            var destinationLegendLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            destinationLegendLayout.Children.Add(CreateLegendLabel(Trad.destination));
            destinationLegendLayout.Children.Add(requiredLabel);

            var destinationIcon = CreateIcon();
            destinationIcon.SetBinding(Image.SourceProperty, "DestinationReparableIcone");
            var destinationLabel = CreateValueLabel("DestinationReparableTitle", "selectDestinationReparable");
            // This Binding object itself is passed as the converter parameter below;
            // ConverterParameter is a plain value in Xamarin.Forms, so the engine does not
            // evaluate it. Its source is the localized placeholder text, with
            // UpperFirstCharConverter attached.
            var placeholderParameter = new Binding(".", converter: (IValueConverter)GetStaticResource("UpperFirstCharConverter"), source: Trad.select_destination_reparable);
            // Shows DestinationReparableTitle in light grey while the converter reports that it
            // still equals the placeholder, so an unchosen destination looks different from a real
            // one.
            var placeholderTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("DestinationReparableTitle", converter: (IValueConverter)GetStaticResource("StringEqualToPlaceholderBooleanConverter"), converterParameter: placeholderParameter),
                Value = "True"
            };
            placeholderTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.LightGray });
            destinationLabel.Triggers.Add(placeholderTrigger);

            var destinationTitleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            destinationTitleLayout.Children.Add(destinationIcon);
            destinationTitleLayout.Children.Add(destinationLabel);

            var destinationContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };
            destinationContent.Children.Add(destinationLegendLayout);
            destinationContent.Children.Add(destinationTitleLayout);

            // This row is always enabled. Tapping it runs the page view model's
            // SelectDestinationReparableCommand.
            var destinationLayout = new CustomTappedStackLayout
            {
                StyleId = "DestinationReparable",
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10),
                BackgroundColor = Color.White,
                TappedBackgroundColor = (Color)GetStaticResource("GrisClair4"),
                IsVisible = true,
                IsEnabled = true
            };
            destinationLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.SelectDestinationReparableCommand", source: this));
            // The path "." passes the cell's own item as the command parameter, so the command
            // receives the specific item whose destination is being chosen.
            destinationLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, ".");
            destinationLayout.Children.Add(destinationContent);
            destinationLayout.Children.Add(CreateArrowLabel());

            // Spacing 0 keeps the two rows and the one-pixel separator flush against each other
            // inside the frame.
            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                IsEnabled = true
            };
            mainLayout.Children.Add(reparableLayout);
            mainLayout.Children.Add(separator);
            mainLayout.Children.Add(destinationLayout);

            var frame = new Frame
            {
                Style = (Style)GetStaticResource("roundedFrame"),
                Margin = new Thickness(10, 5, 10, 5),
                Content = mainLayout
            };

            // A new cell, with its own set of views and triggers, is returned on every call.
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Passing the text as a binding source with path "." sends the fixed string through
        /// ToUpperConverter, which setting Text directly would skip.
        /// </summary>
        private Label CreateLegendLabel(string text)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)GetStaticResource("ToUpperConverter"), source: text));
            label.Style = (Style)GetStaticResource("formLegend");
            return label;
        }

        /// <summary>
        /// textPath is relative to the cell's item. classId only tags the label ("selectReparable"
        /// or "selectDestinationReparable") and does not affect how it looks.
        /// </summary>
        private Label CreateValueLabel(string textPath, string classId)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, textPath);
            label.FontFamily = (string)GetStaticResource("RegularFont");
            label.ClassId = classId;
            label.TextColor = Color.Black;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.FontSize = (double)GetStaticResource("MediumTextSize");
            return label;
        }

        /// <summary>
        /// Static because it reads no page resources. Every icon is a fixed 25×25 square on a
        /// transparent background.
        /// </summary>
        private static Image CreateIcon()
        {
            var image = new Image
            {
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(image, 0);
            Grid.SetRow(image, 0);
            return image;
        }

        /// <summary>
        /// The glyph comes from the "fa-angle-right" style; only colour, placement and margin are
        /// set here.
        /// </summary>
        private Label CreateArrowLabel()
        {
            return new Label
            {
                Style = (Style)GetStaticResource("fa-angle-right"),
                TextColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
        }

        /// <summary>
        /// Each call returns a separate trigger instance, one for the client park label and one for
        /// the repairable title. Both watch the page's IsSelectReparableEnabled rather than the
        /// item.
        /// </summary>
        private DataTrigger CreateDisabledTrigger()
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("BindingContext.IsSelectReparableEnabled", source: this),
                Value = "False"
            };
            trigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("GrayEvrenix") });
            return trigger;
        }

        /// <summary>
        /// Page-level resources win over application-level ones with the same key. When the page
        /// has no match, the result comes from Application.Current's resources, and the
        /// null-conditional operators yield null if there is no current application or it has no
        /// resource dictionary.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current?.Resources?[key];
        }
    }
}

/*
 * Builds, in code, the list cell for the intervention-request list: a ViewCell wrapping a styled
 * Frame, a tappable stack layout and a three-column, five-row grid of labels, images and badges
 * bound to each item. LoadDataTemplate creates every control and fetches each style, font, size,
 * color and converter through FindStaticResource, which checks the page's resources before the
 * application's. Tapping a cell runs the page view model's OpenDemandeInterventionCommand with the
 * item's Persistent.Id as parameter. Whether the description, client, priority, criticality and
 * attachment parts show, and in which row, is decided per item by bindings, converters and data
 * triggers. Every key read here must exist when the template is built, or construction throws.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Collections.Generic;

using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
    public partial class ListeDemandeInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Looks a key up in the page's own Resources first, then in Application.Current.Resources,
        /// so a page-level entry overrides an application-wide one with the same key. A null
        /// dictionary at either level is skipped. When neither has the key, a KeyNotFoundException
        /// naming the key is thrown, so a missing style, color, font or converter aborts the whole
        /// cell build.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException("Resource not found: " + key);
        }

        /// <summary>
        /// Builds one complete cell on each call, with new control instances each time, and returns
        /// it typed as object. The control tree is Frame, then CustomTappedStackLayout, then Grid.
        /// All cells share the same column layout: 35 for the icon, * for the text, and 110 for the
        /// right-hand details.
        /// </summary>
        private object LoadDataTemplate()
        {
            ViewCell viewCell = new ViewCell();
            Frame frame = new Frame();
            frame.Style = (Style)FindStaticResource("style_list_item_frame");
            CustomTappedStackLayout stackLayout = new CustomTappedStackLayout();
            stackLayout.Style = (Style)FindStaticResource("style_list_item_stackLayout");
            // This binding uses the page itself as its source, so the path is resolved against the
            // page's BindingContext (its view model) and not against the list item. Without
            // source: this, the command would be looked up on the item. The parameter on the next
            // line still binds to the item.
            stackLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenDemandeInterventionCommand", source: this));
            stackLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Persistent.Id"));
            Grid grid = new Grid();
            // Column 0 is a fixed 35 units wide, column 1 takes the remaining width and column 2
            // is a fixed 110. The grid style is assigned next, but the locally set definitions and
            // RowSpacing take precedence over any style setters.
            grid.ColumnDefinitions = new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("35,*,110") as ColumnDefinitionCollection;
            grid.Style = (Style)FindStaticResource("style_list_item_rich_grid");
            // All five rows are Auto, so each row is only as tall as its content.
            grid.RowDefinitions = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto,Auto") as RowDefinitionCollection;
            grid.RowSpacing = 0;

            Image image = new Image();
            image.SetValue(Grid.ColumnProperty, 0);
            image.SetValue(Grid.RowProperty, 0);
            // The list icon spans rows 0 to 2 of column 0 and is fixed at 25 by 25.
            image.SetValue(Grid.RowSpanProperty, 3);
            image.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            image.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            // Calls the FileImage markup extension directly with a null service provider to obtain
            // a FileImageSource for the file, as a {FileImage} markup expression would.
            image.Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "liste_di.png" }).ProvideValue(null);
            image.SetValue(VisualElement.WidthRequestProperty, 25.0);
            image.SetValue(VisualElement.HeightRequestProperty, 25.0);
            grid.Children.Add(image);

            Label libelle = new Label();
            libelle.SetValue(Grid.ColumnProperty, 1);
            libelle.SetValue(Grid.RowProperty, 0);
            libelle.SetBinding(Label.TextProperty, new Binding("Persistent.Libelle"));
            libelle.FontFamily = (string)FindStaticResource("SemiBoldFont");
            libelle.FontSize = (double)FindStaticResource("MediumTextSize");
            libelle.SetValue(Label.TextColorProperty, Color.Black);
            // The title wraps to at most two lines, and anything beyond is cut with a trailing
            // ellipsis.
            libelle.SetValue(Label.MaxLinesProperty, 2);
            libelle.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            libelle.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            grid.Children.Add(libelle);

            Label description = new Label();
            description.SetValue(Grid.ColumnProperty, 1);
            description.SetValue(Grid.RowProperty, 1);
            // The format wraps the text in quotes after a leading space; for example, the text
            // Fuite displays as  "Fuite".
            description.SetBinding(Label.TextProperty, new Binding("Persistent.DescriptifDemande", stringFormat: " \"{0}\""));
            description.SetValue(Label.MaxLinesProperty, 10);
            // Visibility comes from the item's Description passed through
            // StringEmptyBooleanConverter, a different path from the one feeding the text.
            description.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
            description.FontFamily = (string)FindStaticResource("SemiBoldFont");
            description.FontSize = (double)FindStaticResource("MediumTextSize");
            description.TextColor = (Color)FindStaticResource("BlueMarineEvrenix");
            description.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            grid.Children.Add(description);

            StackLayout stackLayout2 = new StackLayout();
            stackLayout2.Orientation = StackOrientation.Horizontal;
            stackLayout2.SetValue(Grid.ColumnProperty, 1);
            stackLayout2.SetValue(Grid.RowProperty, 2);
            stackLayout2.SetValue(View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
            // Row 2 holds the parc icon and client name side by side; the whole row's visibility
            // follows the Client value through StringEmptyBooleanConverter.
            stackLayout2.SetBinding(VisualElement.IsVisibleProperty, new Binding("Client", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
            Image image2 = new Image();
            image2.SetBinding(Image.SourceProperty, new Binding("IconeParc"));
            // Only the width is fixed at 20; no height is requested.
            image2.SetValue(VisualElement.WidthRequestProperty, 20.0);
            image2.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            image2.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            stackLayout2.Children.Add(image2);
            Label client = new Label();
            client.SetBinding(Label.TextProperty, new Binding("Client"));
            client.FontFamily = (string)FindStaticResource("RegularFont");
            client.FontSize = (double)FindStaticResource("DefaultTextSize");
            client.SetValue(Label.TextColorProperty, Color.Black);
            stackLayout2.Children.Add(client);
            grid.Children.Add(stackLayout2);

            StackLayout stackLayout3 = new StackLayout();
            stackLayout3.Orientation = StackOrientation.Vertical;
            stackLayout3.SetValue(Grid.ColumnProperty, 1);
            stackLayout3.SetValue(Grid.RowProperty, 3);
            // Row 3 holds the priority badge, shown according to PrioriteDemandeIntervention
            // through StringEmptyBooleanConverter.
            stackLayout3.SetBinding(VisualElement.IsVisibleProperty, new Binding("PrioriteDemandeIntervention", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
            Frame priorite = new Frame();
            priorite.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(15, 3, 15, 3));
            priorite.SetValue(View.MarginProperty, new Thickness(0, 6, 5, 0));
            priorite.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            priorite.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, false);
            priorite.SetValue(Frame.HasShadowProperty, false);
            priorite.SetValue(Frame.CornerRadiusProperty, 10.0f);
            // Badge background and text colors come from the item, so each priority can have its
            // own colors.
            priorite.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PrioriteDemandeInterventionBackColor"));
            var trigger = new DataTrigger(typeof(Frame));
            // The trigger compares the converter's output on NumberAttachments with the string
            // "True". When it matches, the badge's top margin rises from 6 to 32. For example,
            // with 0 attachments the margin stays (0,6,5,0); with 3 attachments it becomes
            // (0,32,5,0).
            trigger.Binding = new Binding("NumberAttachments", converter: (IValueConverter)FindStaticResource("GreaterThanZeroToBoolean"));
            trigger.Value = "True";
            trigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 32, 5, 0) });
            priorite.Triggers.Add(trigger);
            Label prioriteLabel = new Label();
            prioriteLabel.SetBinding(Label.TextProperty, new Binding("PrioriteDemandeIntervention"));
            prioriteLabel.SetBinding(Label.TextColorProperty, new Binding("PrioriteDemandeInterventionForeColor"));
            prioriteLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            prioriteLabel.SetValue(Label.MaxLinesProperty, 1);
            prioriteLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            prioriteLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            prioriteLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            prioriteLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
            prioriteLabel.FontSize = (double)FindStaticResource("DefaultTextSize");
            // The label becomes the Frame's single content by setting ContentProperty directly.
            priorite.SetValue(ContentView.ContentProperty, prioriteLabel);
            stackLayout3.Children.Add(priorite);
            grid.Children.Add(stackLayout3);

            StackLayout stackLayout4 = new StackLayout();
            stackLayout4.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
            stackLayout4.SetValue(Grid.ColumnProperty, 1);
            stackLayout4.SetValue(Grid.RowProperty, 4);
            // The criticality row starts hidden; only trigger2 below can make it visible.
            stackLayout4.SetValue(VisualElement.IsVisibleProperty, false);
            var trigger2 = new DataTrigger(typeof(StackLayout));
            // Shows the badge when NullToBooleanConverter returns False for the criticality label.
            trigger2.Binding = new Binding("Persistent.Parc.Criticite.Libelle", converter: (IValueConverter)FindStaticResource("NullToBooleanConverter"));
            trigger2.Value = "False";
            trigger2.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            stackLayout4.Triggers.Add(trigger2);
            var trigger3 = new DataTrigger(typeof(StackLayout));
            // When StringEmptyBooleanConverter returns False for the priority, this block moves
            // from row 4 into row 3. Both triggers apply independently, so one item can have the
            // badge both shown and moved up.
            trigger3.Binding = new Binding("PrioriteDemandeIntervention", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter"));
            trigger3.Value = "False";
            trigger3.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 3 });
            stackLayout4.Triggers.Add(trigger3);
            Frame criticite = new Frame();
            criticite.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(15, 3, 15, 3));
            criticite.SetValue(View.MarginProperty, new Thickness(0, 6, 5, 0));
            criticite.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            criticite.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, false);
            criticite.SetValue(Frame.HasShadowProperty, false);
            criticite.SetValue(Frame.CornerRadiusProperty, 10.0f);
            // The criticality badge always uses a fixed dark gray background and white text,
            // unlike the item-colored priority badge.
            criticite.SetValue(VisualElement.BackgroundColorProperty, Color.DarkGray);
            Label criticiteLabel = new Label();
            // UpperFirstCharConverter is applied to the criticality label before display.
            criticiteLabel.SetBinding(Label.TextProperty, new Binding("Persistent.Parc.Criticite.Libelle", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter")));
            criticiteLabel.SetValue(Label.TextColorProperty, Color.White);
            criticiteLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            criticiteLabel.SetValue(Label.MaxLinesProperty, 1);
            criticiteLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            criticiteLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            criticiteLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            criticiteLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
            criticiteLabel.FontSize = (double)FindStaticResource("DefaultTextSize");
            criticite.SetValue(ContentView.ContentProperty, criticiteLabel);
            stackLayout4.Children.Add(criticite);
            grid.Children.Add(stackLayout4);

            // Column 2 stacks right-aligned details: tag in row 0, creation date in row 1,
            // creation time in row 2, and attachments plus status in row 3.
            Label tag = new Label();
            tag.SetValue(Grid.ColumnProperty, 2);
            tag.SetValue(Grid.RowProperty, 0);
            tag.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            tag.SetBinding(Label.TextProperty, new Binding("Tag"));
            tag.TextColor = (Color)FindStaticResource("BlueElectriqueEvrenix");
            tag.FontSize = (double)FindStaticResource("MediumTextSize");
            tag.SetValue(Label.MaxLinesProperty, 1);
            tag.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            tag.FontFamily = (string)FindStaticResource("SemiBoldFont");
            grid.Children.Add(tag);

            Label dateCreation = new Label();
            dateCreation.SetValue(Grid.ColumnProperty, 2);
            dateCreation.SetValue(Grid.RowProperty, 1);
            dateCreation.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            dateCreation.FontFamily = (string)FindStaticResource("RegularFont");
            dateCreation.FontSize = (double)FindStaticResource("DefaultTextSize");
            // DateCreation and HeureCreation are bound as the item exposes them, with no format or
            // converter, so they are shown as the item provides them.
            dateCreation.SetBinding(Label.TextProperty, new Binding("DateCreation"));
            dateCreation.TextColor = (Color)FindStaticResource("GrayEvrenix");
            grid.Children.Add(dateCreation);

            Label heureCreation = new Label();
            heureCreation.SetValue(Grid.ColumnProperty, 2);
            heureCreation.SetValue(Grid.RowProperty, 2);
            heureCreation.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            heureCreation.FontFamily = (string)FindStaticResource("RegularFont");
            heureCreation.FontSize = (double)FindStaticResource("DefaultTextSize");
            heureCreation.SetBinding(Label.TextProperty, new Binding("HeureCreation"));
            heureCreation.TextColor = (Color)FindStaticResource("GrayEvrenix");
            grid.Children.Add(heureCreation);

            StackLayout stackLayout5 = new StackLayout();
            stackLayout5.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
            stackLayout5.SetValue(Grid.ColumnProperty, 2);
            stackLayout5.SetValue(Grid.RowProperty, 3);
            // The attachment count and icon sit in one horizontal row with zero spacing and are
            // pushed to the right edge.
            StackLayout attachments = new StackLayout();
            attachments.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            attachments.SetValue(StackLayout.SpacingProperty, 0.0);
            attachments.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            Label attachmentsCount = new Label();
            attachmentsCount.SetBinding(Label.TextProperty, new Binding("NumberAttachments"));
            attachmentsCount.TextColor = (Color)FindStaticResource("GrayEvrenix");
            attachmentsCount.FontFamily = (string)FindStaticResource("RegularFont");
            attachmentsCount.FontSize = (double)FindStaticResource("DefaultTextSize");
            attachmentsCount.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            // The count and the icon each carry their own copy of the GreaterThanZeroToBoolean
            // visibility binding, so each shows only when the converter returns true.
            attachmentsCount.SetBinding(VisualElement.IsVisibleProperty, new Binding("NumberAttachments", converter: (IValueConverter)FindStaticResource("GreaterThanZeroToBoolean")));
            attachments.Children.Add(attachmentsCount);
            Label attachmentsIcon = new Label();
            // The glyph comes from the fa-file-o style, and the font family is then set to
            // FontAwesome. The size is fixed at 25 instead of coming from a size resource.
            attachmentsIcon.Style = (Style)FindStaticResource("fa-file-o");
            attachmentsIcon.FontFamily = (string)FindStaticResource("FontAwesome");
            attachmentsIcon.TextColor = (Color)FindStaticResource("GrayEvrenix");
            attachmentsIcon.FontSize = 25.0;
            attachmentsIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("NumberAttachments", converter: (IValueConverter)FindStaticResource("GreaterThanZeroToBoolean")));
            attachments.Children.Add(attachmentsIcon);
            stackLayout5.Children.Add(attachments);
            // The status pill has its background from CouleurStatut and its text color from
            // CouleurPolice. The label fills the pill's width and centers the status name in both
            // directions.
            Frame statut = new Frame();
            statut.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(3));
            statut.SetValue(View.MarginProperty, new Thickness(0));
            statut.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, false);
            statut.SetValue(Frame.HasShadowProperty, false);
            statut.SetValue(Frame.CornerRadiusProperty, 10.0f);
            statut.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CouleurStatut"));
            Label statutLabel = new Label();
            statutLabel.SetBinding(Label.TextProperty, new Binding("Persistent.Statut.Libelle"));
            statutLabel.SetBinding(Label.TextColorProperty, new Binding("CouleurPolice"));
            statutLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            statutLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            statutLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            statutLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
            statutLabel.FontSize = (double)FindStaticResource("DefaultTextSize");
            statut.SetValue(ContentView.ContentProperty, statutLabel);
            stackLayout5.Children.Add(statut);
            grid.Children.Add(stackLayout5);

            // Nesting happens last: grid into the tappable layout, the layout into the outer
            // frame, and the frame becomes the cell's view. The tap area therefore covers the
            // whole grid.
            stackLayout.Children.Add(grid);
            frame.SetValue(ContentView.ContentProperty, stackLayout);
            viewCell.View = frame;
            return viewCell;
        }
    }
}

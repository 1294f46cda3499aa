/*
 * Builds in code the list cell for one task row of an intervention detail view: a narrow gray
 * marker bar next to a rounded card holding a selection column, the task's title, type and note
 * rows, and a tappable status button. Every binding path is resolved against the cell's binding
 * context, so the item placed in the cell must expose those paths. Colors, fonts, sizes and
 * converters are fetched through FindStaticResource, which searches parentValues and then the
 * application resources, so parentValues has to be assigned before LoadDataTemplate is called.
 * After the cell is built, visibility, margins, opacity and enabled state change only through
 * bindings and triggers, not through further code.
 */
using System.Collections.Generic;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class DetailInterventionTemplates : ResourceDictionary
    {
        private sealed partial class TacheCellTemplate
        {
            /// <summary>
            /// Resource owners that FindStaticResource searches, in array order; an entry counts
            /// only if it is a ResourceDictionary or a VisualElement. It must be non-null before
            /// LoadDataTemplate runs, because the foreach over it would otherwise throw.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Each call builds a new, independent ViewCell and returns it as object. A missing
            /// resource key throws KeyNotFoundException, and a resource of the wrong type throws
            /// InvalidCastException at its cast, so a call either returns a fully built cell or
            /// fails part way.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // Zero spacing means only the margins of the marker and the card set the gap
                // between them.
                var rowLayout = new StackLayout();
                rowLayout.Orientation = StackOrientation.Horizontal;
                rowLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                rowLayout.Spacing = 0d;

                var groupMarker = new Xamarin.Forms.PancakeView.PancakeView();
                groupMarker.Padding = new Thickness(0d);
                groupMarker.WidthRequest = 4d;
                // The corner radius comes from the item's CornerRadiusGroupAdress;
                // IsClippedToBounds below makes the inner BoxView fill follow those rounded
                // corners.
                groupMarker.SetBinding(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new Binding("CornerRadiusGroupAdress"));
                // The right margin of 5 plus the card's left margin of 10 leaves a 15-unit gap
                // between the bar and the card.
                groupMarker.Margin = new Thickness(15d, 0d, 5d, 0d);
                groupMarker.IsClippedToBounds = true;
                var groupMarkerFill = new BoxView();
                groupMarkerFill.HorizontalOptions = LayoutOptions.Fill;
                groupMarkerFill.BackgroundColor = (Color)FindStaticResource("GrayEvrenix");
                groupMarkerFill.VerticalOptions = LayoutOptions.Fill;
                groupMarker.Content = groupMarkerFill;
                rowLayout.Children.Add(groupMarker);

                var card = new Xamarin.Forms.PancakeView.PancakeView();
                card.HorizontalOptions = LayoutOptions.FillAndExpand;
                card.Margin = new Thickness(10d, 5d, 10d, 5d);
                // The card's corner radius is bound separately from the marker's, to the item's
                // CornerRadiusElements.
                card.SetBinding(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new Binding("CornerRadiusElements"));
                card.IsClippedToBounds = true;
                card.Padding = new Thickness(0d);
                card.MinimumHeightRequest = 75d;
                // The default margin is 10,5,10,5. When IsAssociated is true the margin becomes 10
                // on the sides and 0 on top and bottom, so associated cards stack without vertical
                // gaps and the bottom separator marks where one ends.
                var associatedTrigger = new DataTrigger(typeof(Xamarin.Forms.PancakeView.PancakeView));
                associatedTrigger.Binding = new Binding("IsAssociated");
                associatedTrigger.Value = "True";
                associatedTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10d, 0d) });
                card.Triggers.Add(associatedTrigger);
                // When IsLast is true the margin becomes 10,0,10,10, which keeps a 10-unit gap
                // under the final card.
                var lastTrigger = new DataTrigger(typeof(Xamarin.Forms.PancakeView.PancakeView));
                lastTrigger.Binding = new Binding("IsLast");
                lastTrigger.Value = "True";
                lastTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10d, 0d, 10d, 10d) });
                card.Triggers.Add(lastTrigger);

                var cardLayout = new StackLayout();
                cardLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                cardLayout.BackgroundColor = Color.Transparent;
                cardLayout.Spacing = 0d;

                // Two commands sit on the task area: PressCommand goes to the nested view model's
                // OnSelectionModeCommand with the item itself as parameter, and Command goes to
                // the item's OpenTaskCommand. CustomTappedStackLayout decides which gesture fires
                // which.
                var taskLayout = new CustomTappedStackLayout();
                taskLayout.TappedBackgroundColor = (Color)FindStaticResource("RollOver");
                taskLayout.BackgroundColor = Color.White;
                taskLayout.SetBinding(CustomTappedStackLayout.PressCommandProperty, new Binding("InstanceDetailInterventionsVM.OnSelectionModeCommand"));
                taskLayout.SetBinding(CustomTappedStackLayout.PressCommandParameterProperty, new Binding("."));
                taskLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("OpenTaskCommand"));
                taskLayout.Orientation = StackOrientation.Horizontal;
                taskLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                taskLayout.Padding = new Thickness(5d);

                var selectionLayout = new StackLayout();
                selectionLayout.Orientation = StackOrientation.Vertical;
                selectionLayout.HorizontalOptions = LayoutOptions.Start;
                selectionLayout.Spacing = 0d;
                selectionLayout.BackgroundColor = Color.Transparent;
                // A fixed 50-unit column keeps the separator and content aligned from row to row,
                // whether the icon or the checkbox is showing.
                selectionLayout.WidthRequest = 50d;

                var taskIcon = new Image();
                // The icon shows the negation of SelectionTacheMode while the checkbox below binds
                // the same value directly, so exactly one of the two is visible at a time.
                taskIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("InstanceDetailInterventionsVM.SelectionTacheMode", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));
                taskIcon.WidthRequest = 30d;
                taskIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
                taskIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
                // The image source is produced by calling the file image markup extension directly
                // with a null service provider.
                taskIcon.Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "tacheBleu.png" }).ProvideValue(null);
                selectionLayout.Children.Add(taskIcon);

                var selectionCheckbox = new CustomCheckbox();
                // TwoWay writes the checkbox state back into the item's IsSelected, and the item's
                // ReadOnly is passed to the checkbox control.
                selectionCheckbox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected", BindingMode.TwoWay));
                selectionCheckbox.Color = (Color)FindStaticResource("BlueElectriqueEvrenix");
                selectionCheckbox.SetBinding(CustomCheckbox.ReadOnlyProperty, new Binding("ReadOnly"));
                selectionCheckbox.VerticalOptions = LayoutOptions.CenterAndExpand;
                selectionCheckbox.HorizontalOptions = LayoutOptions.CenterAndExpand;
                selectionCheckbox.SetBinding(VisualElement.IsVisibleProperty, new Binding("InstanceDetailInterventionsVM.SelectionTacheMode"));
                selectionLayout.Children.Add(selectionCheckbox);
                taskLayout.Children.Add(selectionLayout);

                var verticalSeparator = new BoxView();
                verticalSeparator.VerticalOptions = LayoutOptions.Fill;
                verticalSeparator.WidthRequest = 2d;
                verticalSeparator.BackgroundColor = Color.LightGray;
                verticalSeparator.Margin = new Thickness(0d, 5d, 5d, 5d);
                taskLayout.Children.Add(verticalSeparator);

                var contentLayout = new StackLayout();
                contentLayout.BackgroundColor = Color.Transparent;
                contentLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                contentLayout.Spacing = 5d;

                var detailsLayout = new StackLayout();
                detailsLayout.Orientation = StackOrientation.Vertical;
                detailsLayout.Spacing = 5d;
                detailsLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

                var labelGrid = new Grid();
                labelGrid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star }
                };
                labelGrid.ColumnSpacing = 5d;
                labelGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The title row's visibility and enabled state both come from Libelle through
                // StringEmptyBooleanConverter, so when that converter yields false the whole row
                // is hidden.
                labelGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Tache.Libelle", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
                labelGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("Model.Tache.Libelle", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
                var taskLabel = new Label();
                Grid.SetColumn(taskLabel, 0);
                // The title is shown uppercased and cut with an ellipsis after two lines.
                taskLabel.SetBinding(Label.TextProperty, new Binding("Model.Tache.Libelle", converter: (IValueConverter)FindStaticResource("ToUpperConverter")));
                taskLabel.LineBreakMode = LineBreakMode.TailTruncation;
                taskLabel.MaxLines = 2;
                taskLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                taskLabel.VerticalOptions = LayoutOptions.Fill;
                taskLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
                taskLabel.FontSize = (double)FindStaticResource("MediumTextSize");
                taskLabel.TextColor = Color.Black;
                labelGrid.Children.Add(taskLabel);
                detailsLayout.Children.Add(labelGrid);

                var typeGrid = new Grid();
                typeGrid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                };
                typeGrid.ColumnSpacing = 5d;
                typeGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The type row has two gates: TypeTacheVisible must be true, and the trigger below
                // hides the row while the converted TypeTacheId equals "False". While the trigger
                // is active it overrides the binding; once it deactivates, the bound value applies
                // again.
                typeGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("TypeTacheVisible"));
                typeGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("TypeTacheVisible"));
                var noTypeTrigger = new DataTrigger(typeof(Grid));
                noTypeTrigger.Binding = new Binding("Model.Tache.TypeTacheId", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter"));
                noTypeTrigger.Value = "False";
                noTypeTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                typeGrid.Triggers.Add(noTypeTrigger);
                var typeCaption = new Label();
                Grid.SetColumn(typeCaption, 0);
                // Path "." with Trad.type as the binding source makes the caption text that value
                // itself, uppercased. The Auto column sizes to the caption and the Star column
                // gives the rest of the width to the value.
                typeCaption.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("ToUpperConverter"), source: Trad.type));
                typeCaption.TextColor = Color.LightGray;
                typeCaption.FontFamily = (string)FindStaticResource("SemiBoldFont");
                typeCaption.FontSize = (double)FindStaticResource("MediumTextSize");
                typeGrid.Children.Add(typeCaption);
                var typeValue = new Label();
                Grid.SetColumn(typeValue, 1);
                typeValue.SetBinding(Label.TextProperty, new Binding("Model.Tache.TypeTache.Libelle", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter")));
                typeValue.TextColor = Color.Black;
                // The value uses the smaller default text size next to the medium-size caption;
                // End alignment pushes its text toward the bottom of the row.
                typeValue.VerticalTextAlignment = TextAlignment.End;
                typeValue.FontFamily = (string)FindStaticResource("RegularFont");
                typeValue.FontSize = (double)FindStaticResource("DefaultTextSize");
                typeValue.HorizontalOptions = LayoutOptions.FillAndExpand;
                typeGrid.Children.Add(typeValue);
                detailsLayout.Children.Add(typeGrid);

                var noteGrid = new Grid();
                noteGrid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                };
                noteGrid.ColumnSpacing = 5d;
                noteGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The note row follows the same pattern as the title row, gated on Note, with the
                // value limited to four lines.
                noteGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Tache.Note", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
                noteGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("Model.Tache.Note", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));
                var noteCaption = new Label();
                Grid.SetColumn(noteCaption, 0);
                noteCaption.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("ToUpperConverter"), source: Trad.note));
                noteCaption.FontFamily = (string)FindStaticResource("SemiBoldFont");
                noteCaption.FontSize = (double)FindStaticResource("MediumTextSize");
                noteCaption.TextColor = Color.LightGray;
                noteGrid.Children.Add(noteCaption);
                var noteValue = new Label();
                Grid.SetColumn(noteValue, 1);
                noteValue.SetBinding(Label.TextProperty, new Binding("Model.Tache.Note", converter: (IValueConverter)FindStaticResource("UpperFirstCharConverter")));
                noteValue.VerticalTextAlignment = TextAlignment.End;
                noteValue.LineBreakMode = LineBreakMode.TailTruncation;
                noteValue.MaxLines = 4;
                noteValue.HorizontalOptions = LayoutOptions.FillAndExpand;
                noteValue.TextColor = Color.Black;
                noteValue.FontFamily = (string)FindStaticResource("RegularFont");
                noteValue.FontSize = (double)FindStaticResource("DefaultTextSize");
                noteGrid.Children.Add(noteValue);
                detailsLayout.Children.Add(noteGrid);
                contentLayout.Children.Add(detailsLayout);

                // When ReadOnly is true the status frame becomes input transparent, disabled
                // through the negated binding and faded to 0.3 opacity by the trigger; otherwise
                // it is fully opaque and tappable. Its background comes from BackgroundColorTache
                // and its text color from ForegroundColorTache.
                var statusFrame = new Frame();
                statusFrame.HasShadow = false;
                statusFrame.IsClippedToBounds = true;
                statusFrame.SetBinding(VisualElement.InputTransparentProperty, new Binding("ReadOnly"));
                statusFrame.CornerRadius = 5f;
                statusFrame.HorizontalOptions = LayoutOptions.CenterAndExpand;
                statusFrame.Padding = new Thickness(0d);
                statusFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColorTache"));
                // A 300-unit width request combined with CenterAndExpand centers the status button
                // inside the content column.
                statusFrame.WidthRequest = 300d;
                statusFrame.SetBinding(VisualElement.IsEnabledProperty, new Binding("ReadOnly", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));
                var readOnlyTrigger = new DataTrigger(typeof(Frame));
                readOnlyTrigger.Binding = new Binding("ReadOnly");
                readOnlyTrigger.Value = "True";
                readOnlyTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.3d });
                statusFrame.Triggers.Add(readOnlyTrigger);

                var statusLayout = new CustomTappedStackLayout();
                statusLayout.BackgroundColor = Color.Transparent;
                statusLayout.Padding = new Thickness(10d);
                statusLayout.TappedBackgroundColor = (Color)FindStaticResource("LightGrayEvrenix");
                // The inner tappable layout is disabled on ReadOnly as well, so
                // ChangeTacheStatusCommand cannot be triggered from a read-only item through
                // either layer.
                statusLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("ReadOnly", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));
                statusLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                statusLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("ChangeTacheStatusCommand"));
                var statusLabel = new Label();
                statusLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                statusLabel.HorizontalTextAlignment = TextAlignment.Center;
                statusLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                statusLabel.VerticalTextAlignment = TextAlignment.Center;
                statusLabel.SetBinding(Label.TextProperty, new Binding("StatutTache.Title", converter: (IValueConverter)FindStaticResource("ToUpperConverter")));
                statusLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
                statusLabel.FontSize = (double)FindStaticResource("MediumTextSize");
                statusLabel.SetBinding(Label.TextColorProperty, new Binding("ForegroundColorTache"));
                statusLayout.Children.Add(statusLabel);
                statusFrame.Content = statusLayout;
                contentLayout.Children.Add(statusFrame);
                taskLayout.Children.Add(contentLayout);
                cardLayout.Children.Add(taskLayout);

                // The separator starts hidden, and the MultiTrigger shows it only while
                // IsAssociated is true and IsLast is false. For three associated items, the first
                // two show a separator and the last does not; an item that isn't associated never
                // shows one.
                var bottomSeparator = new BoxView();
                bottomSeparator.HeightRequest = 2d;
                bottomSeparator.BackgroundColor = (Color)FindStaticResource("LightGrayEvrenix");
                bottomSeparator.HorizontalOptions = LayoutOptions.FillAndExpand;
                bottomSeparator.IsVisible = false;
                var separatorTrigger = new MultiTrigger(typeof(BoxView));
                separatorTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsAssociated"), Value = "True" });
                separatorTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsLast"), Value = "False" });
                separatorTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                bottomSeparator.Triggers.Add(separatorTrigger);
                cardLayout.Children.Add(bottomSeparator);

                // The card's content and the row's children are attached only after every child is
                // configured, and the finished row becomes the cell's view just before it is
                // returned.
                card.Content = cardLayout;
                rowLayout.Children.Add(card);
                cell.View = rowLayout;
                return cell;
            }

            /// <summary>
            /// Searches the resources of parentValues in order and returns the first match, so an
            /// earlier owner overrides later ones and the application. For example, with two owners
            /// that both define "RollOver", the value from parentValues[0] wins. The application
            /// resources are consulted only when nothing in parentValues matches and
            /// Application.Current exists; an unmatched key throws KeyNotFoundException that names
            /// the key.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // A ResourceDictionary is used as it is, while a VisualElement contributes its
                    // Resources; any other entry, or an element whose Resources is null, is
                    // skipped.
                    ResourceDictionary resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                    if (resources != null && resources.TryGetValue(key, out object value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}

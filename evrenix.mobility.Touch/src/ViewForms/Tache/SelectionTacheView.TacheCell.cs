/*
 * Builds, in code, the row template for the task list on this page. Each row is a framed cell with
 * a title, a description shown only when the item's Model.Check is true, a subtitle, and a
 * checkbox bound to the item's IsChecked. Bindings without a source read the row's item, while
 * bindings with source this read IsReadOnly from the page's own BindingContext, which disables and
 * greys the checkbox and disables the row layout. Styles, colours, fonts and converters are
 * fetched by key, with page resources taking precedence over application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using System.Runtime.CompilerServices;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Tache
{
    /// <summary>
    /// Cette page affiche la liste des Tâches exercés par un adhérent, ces tâches peuvent être cochées si l'adhérent exerce la tâche ou non
    /// </summary>
    public partial class SelectionTacheView : ContentPage, IBasePage
    {
        private void SetupListViewTache()
        {

			// DataTemplate calls CreateTacheCell for every cell it creates, so each row gets its
			// own controls and bindings, and the item becomes that cell's binding context.
			ListViewTache.ItemTemplate = new DataTemplate(CreateTacheCell);

			ListViewTache.ItemTapped += (sender, e) =>
            {
                // Resetting SelectedItem after each tap keeps a tapped row from staying visibly
                // selected.
                ListViewTache.SelectedItem = null;
            };
		}

        private object GetStaticResource(string key)
        {
            // A key found in the page's resources wins; otherwise the application dictionary is
            // read with its indexer.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        private object CreateTacheCell()
        {
            // Converters are looked up once per cell and reused by every binding in it.
            var negateBooleanConverter = (IValueConverter)GetStaticResource("NegateBooleanConverter");
            var upperFirstCharConverter = (IValueConverter)GetStaticResource("UpperFirstCharConverter");

            var titleLabel = new Label
            {
                TextColor = (Color)GetStaticResource("BlueElectriqueEvrenix"),
                FontSize = (double)GetStaticResource("MediumTextSize"),
                FontFamily = (string)GetStaticResource("RegularFont"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLines = 3
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Model.Title", converter: upperFirstCharConverter));

            var descriptionLabel = new Label
            {
                TextColor = (Color)GetStaticResource("BlueMarineEvrenix"),
                FontSize = (double)GetStaticResource("DefaultTextSize"),
                FontFamily = (string)GetStaticResource("SemiBoldFont"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLines = 1
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Model.Description", converter: upperFirstCharConverter));
            // The description is visible only while the item's Model.Check is true, independent of
            // its text.
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Check"));

            var subTitleLabel = new Label
            {
                TextColor = Color.Gray,
                FontSize = (double)GetStaticResource("DefaultTextSize"),
                FontFamily = (string)GetStaticResource("RegularFont"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLines = 3
            };
            // Visibility comes from SubTitle through a converter, while a separate binding on the
            // same path supplies the text.
            subTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.SubTitle", converter: (IValueConverter)GetStaticResource("StringEmptyBooleanConverter")));
            subTitleLabel.SetBinding(Label.TextProperty, new Binding("Model.SubTitle", converter: upperFirstCharConverter));

            var textStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetColumn(textStack, 0);
            Grid.SetRow(textStack, 0);
            textStack.Children.Add(titleLabel);
            textStack.Children.Add(descriptionLabel);
            textStack.Children.Add(subTitleLabel);

            var checkBox = new CheckBox
            {
                Color = (Color)GetStaticResource("BlueElectriqueEvrenix"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // CheckBox.IsChecked binds two-way by default, so ticking the box writes back to the
            // item's IsChecked.
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsChecked"));
            // Because the source is the page, the path reads the page's view model rather than the
            // item, and the negation converter disables the box when IsReadOnly is true.
            checkBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsReadOnly", converter: negateBooleanConverter, source: this));
            Grid.SetColumn(checkBox, 1);
            Grid.SetRow(checkBox, 0);
            // OnChecked runs on every change of the checked state, including changes pushed by the
            // IsChecked binding.
            checkBox.CheckedChanged += OnChecked;

            // While the page's IsReadOnly matches the trigger value, the box is drawn light gray,
            // and the colour reverts when it no longer matches.
            var readOnlyTrigger = new DataTrigger(typeof(CheckBox))
            {
                Binding = new Binding("BindingContext.IsReadOnly", source: this),
                Value = "True"
            };
            readOnlyTrigger.Setters.Add(new Setter { Property = CheckBox.ColorProperty, Value = Color.LightGray });
            checkBox.Triggers.Add(readOnlyTrigger);

            // The text column takes all remaining width, the checkbox column is fixed at 35 units,
            // and the single row sizes to its content.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                Style = (Style)GetStaticResource("style_list_item_rich_grid"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.Children.Add(textStack);
            grid.Children.Add(checkBox);

            var tappedLayout = new CustomTappedStackLayout
            {
                Style = (Style)GetStaticResource("style_list_item_stackLayout")
            };
            // The tappable layout uses the same negated read-only binding as the checkbox, and its
            // command comes from the item's CheckCommand.
            tappedLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsReadOnly", converter: negateBooleanConverter, source: this));
            tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("CheckCommand"));
            tappedLayout.Children.Add(grid);

            var frame = new Frame
            {
                Style = (Style)GetStaticResource("style_list_item_frame"),
                Content = tappedLayout
            };

            // The cell is returned as an object because the DataTemplate factory's return type is
            // object.
            return new ViewCell { View = frame };
        }
    }
}

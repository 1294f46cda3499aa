/*
 * Builds, in code, the row template for a list of delivery lines on a purchase receipt page. Each
 * row is a white rounded frame holding a swipe view, whose left swipe reveals a delete action,
 * over a grid. The grid shows the line's label and article id, the remaining and ordered
 * quantities with the unit, and a minus / entry / plus editor for the received quantity. Data
 * bindings read the row item, while commands and the read-only flag read the page named
 * "formBonLivraisonAchat" through BindingContext paths. Styles, colors and sizes come from
 * FindResource, which checks the page's resources before the application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.UIKit.Animations;
using evrenix.mobility.UIKit.Effects;
using Xamarin.Forms.PancakeView;
using Rg.Plugins.Popup.Extensions;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
	public partial class FormBonLivraisonAchatView : ContentPage
	{
		private sealed partial class DeliveryLineTemplate
		{
			/// <summary>
			/// Owning page; it must be set before LoadDataTemplate runs, because it supplies the
			/// name lookup, the resources and the TextChanged handler.
			/// </summary>
			internal FormBonLivraisonAchatView root;
			/// <summary>
			/// Each call builds and returns a new Frame, so every row gets its own control tree and
			/// its own trigger instances.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// Bindings that use this as their source resolve "BindingContext.X" against the
				// page, which lets a row reach the page's view model rather than its own item.
				object page = root.FindByName("formBonLivraisonAchat");

				var frame = new Frame
				{
					BackgroundColor = Color.White,
					CornerRadius = 10f,
					IsClippedToBounds = true,
					Padding = new Thickness(0),
					HasShadow = false
				};

				var swipeView = new SwipeView();
				// This binding has no source, so it reads IsReadOnly on the row item itself,
				// negated, while the other controls read the page's BindingContext.IsReadOnly.
				swipeView.SetBinding(VisualElement.IsEnabledProperty,
					new Binding("IsReadOnly", converter: FindResource<IValueConverter>("NegateBooleanConverter")));

				var swipeItems = new SwipeItems { Mode = SwipeMode.Reveal };

				var deleteItem = new SwipeItemView();
				// The command comes from the page's view model, and the parameter "." passes the
				// row item so the command knows which line to delete.
				deleteItem.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.DeleteDeliveryLineCommand", source: page));
				deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
				deleteItem.Style = FindResource<Style>("style_swipeViewItem_large");

				var deleteLayout = new FlexLayout
				{
					Style = FindResource<Style>("style_swipeViewItem_FlexLayout"),
					BackgroundColor = FindResource<Color>("Candy2")
				};
				// While the page is read-only, the delete area turns light gray instead of the
				// Candy2 color.
				deleteLayout.Triggers.Add(CreateReadOnlyTrigger(typeof(FlexLayout), page, VisualElement.BackgroundColorProperty, Color.LightGray));

				var deleteIcon = new Label
				{
					Style = FindResource<Style>("fa-trash-o"),
					TextColor = Color.White,
					FontSize = FindResource<double>("fa-lg")
				};
				deleteIcon.Triggers.Add(CreateReadOnlyTrigger(typeof(Label), page, VisualElement.OpacityProperty, 0.5));

				deleteLayout.Children.Add(deleteIcon);
				deleteItem.Content = deleteLayout;
				swipeItems.Add(deleteItem);
				swipeView.LeftItems = swipeItems;

				// Rows are title, remaining quantities, a 1-unit-high separator line, and the
				// received caption beside the quantity editor.
				var grid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = new GridLength(1) },
						new RowDefinition { Height = GridLength.Auto }
					},
					RowSpacing = 0,
					BackgroundColor = Color.White,
					Padding = new Thickness(10)
				};

				var titleLabel = new Label();
				Grid.SetColumn(titleLabel, 0);
				Grid.SetRow(titleLabel, 0);
				Grid.SetColumnSpan(titleLabel, 2);
				titleLabel.FontFamily = FindResource<string>("SemiBoldFont");
				titleLabel.FontSize = FindResource<double>("MediumTextSize");
				titleLabel.TextColor = Color.Black;
				// For example, a Libelle of "Vis" and an ArticleId of "A12" display as "Vis -
				// A12".
				var titleBinding = new MultiBinding { StringFormat = "{0} - {1}" };
				titleBinding.Bindings.Add(new Binding("LigneLivraison.Libelle"));
				titleBinding.Bindings.Add(new Binding("LigneLivraison.LigneCommande.ArticleId"));
				titleLabel.SetBinding(Label.TextProperty, titleBinding);
				grid.Children.Add(titleLabel);

				var remainingLabel = new Label();
				Grid.SetColumn(remainingLabel, 0);
				Grid.SetRow(remainingLabel, 1);
				Grid.SetColumnSpan(remainingLabel, 2);
				remainingLabel.FontFamily = FindResource<string>("RegularFont");
				remainingLabel.FontSize = FindResource<double>("DefaultTextSize");
				remainingLabel.TextColor = FindResource<Color>("GrayEvrenix");
				remainingLabel.Margin = new Thickness(0, 0, 0, 10);

				var remainingText = new FormattedString();
				var remainingCaption = new Span();
				remainingCaption.SetBinding(Span.TextProperty,
					new Binding(".", converter: FindResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.quantite_reste_a_receptionner));
				remainingText.Spans.Add(remainingCaption);
				remainingText.Spans.Add(new Span { Text = " : " });
				var remainingQuantity = new Span();
				// "{0:#0.00}" always shows two decimals and at least one integer digit: 3.5 gives
				// "3.50" and 0 gives "0.00", so the label reads like "caption : 3.50/10.00 unit".
				remainingQuantity.SetBinding(Span.TextProperty, new Binding("QuantiteResteAReceptionner", stringFormat: "{0:#0.00}"));
				remainingText.Spans.Add(remainingQuantity);
				remainingText.Spans.Add(new Span { Text = "/" });
				var orderedQuantity = new Span();
				orderedQuantity.SetBinding(Span.TextProperty, new Binding("QuantiteCommandee", stringFormat: "{0:#0.00}"));
				remainingText.Spans.Add(orderedQuantity);
				remainingText.Spans.Add(new Span { Text = " " });
				var unit = new Span();
				unit.SetBinding(Span.TextProperty, new Binding("Unite"));
				remainingText.Spans.Add(unit);
				remainingLabel.FormattedText = remainingText;
				grid.Children.Add(remainingLabel);

				var separator = new BoxView
				{
					BackgroundColor = Color.LightGray,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(separator, 0);
				Grid.SetRow(separator, 2);
				Grid.SetColumnSpan(separator, 2);
				grid.Children.Add(separator);

				var receivedLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(receivedLabel, 0);
				Grid.SetRow(receivedLabel, 3);
				receivedLabel.FontFamily = FindResource<string>("SemiBoldFont");
				receivedLabel.FontSize = FindResource<double>("MediumTextSize");
				receivedLabel.TextColor = FindResource<Color>("BlueElectriqueEvrenix");
				receivedLabel.SetBinding(Label.TextProperty,
					new Binding(".", converter: FindResource<IValueConverter>("UpperFirstCharConverter"), source: Trad.quantite_receptionne));
				grid.Children.Add(receivedLabel);

				// Fixed widths of 40, 50 and 40 fit the two 40-unit round buttons around the
				// entry.
				var quantityGrid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(40) },
						new ColumnDefinition { Width = new GridLength(50) },
						new ColumnDefinition { Width = new GridLength(40) }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Star }
					},
					VerticalOptions = LayoutOptions.Center,
					ColumnSpacing = 5,
					Margin = new Thickness(0, 10, 0, 0),
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(quantityGrid, 1);
				Grid.SetRow(quantityGrid, 3);

				// The minus button goes in column 0 and sends the row item to the page's decrement
				// command.
				quantityGrid.Children.Add(CreateQuantityButton("moins.png", 0, "BindingContext.DecrementQuantiteReceptionneeCommand", page));

				var quantityEntry = new CustomDecimalEntry();
				Grid.SetRow(quantityEntry, 0);
				Grid.SetColumn(quantityEntry, 1);
				quantityEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("BindingContext.IsReadOnly", source: page));
				quantityEntry.FontSize = FindResource<double>("MediumTextSize");
				quantityEntry.FontFamily = FindResource<string>("RegularFont");
				quantityEntry.SetBinding(Entry.ReturnCommandParameterProperty, new Binding("."));
				// Value and Text both bind QuantiteReceptionnee, with Text going through
				// DecimalToStringConverter.
				quantityEntry.SetBinding(CustomDecimalEntry.ValueProperty, new Binding("QuantiteReceptionnee"));
				// The entry is limited to the range from 0 up to the line's ordered quantity,
				// which is bound per row.
				quantityEntry.SetValue(CustomDecimalEntry.MinValueProperty, 0m);
				quantityEntry.SetBinding(CustomDecimalEntry.MaxValueProperty, new Binding("QuantiteCommandee"));
				quantityEntry.SetBinding(Entry.TextProperty,
					new Binding("QuantiteReceptionnee", converter: FindResource<IValueConverter>("DecimalToStringConverter")));
				quantityEntry.TextColor = Color.Black;
				// Each created entry subscribes the page's handler, so a single method receives
				// text changes from every row.
				quantityEntry.TextChanged += root.QuantiteReceptionnee_TextChanged;
				quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
				quantityEntry.HorizontalOptions = LayoutOptions.CenterAndExpand;
				quantityEntry.Keyboard = Keyboard.Numeric;
				quantityGrid.Children.Add(quantityEntry);

				quantityGrid.Children.Add(CreateQuantityButton("plus.png", 2, "BindingContext.IncrementQuantiteReceptionneeCommand", page));

				grid.Children.Add(quantityGrid);
				swipeView.Content = grid;
				frame.Content = swipeView;
				return frame;
			}

			private ImageButton CreateQuantityButton(string image, int column, string commandPath, object page)
			{
				var button = new ImageButton
				{
					Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = image }).ProvideValue(null)
				};
				Grid.SetRow(button, 0);
				Grid.SetColumn(button, column);
				button.SetBinding(VisualElement.IsEnabledProperty,
					new Binding("BindingContext.IsReadOnly", converter: FindResource<IValueConverter>("NegateBooleanConverter"), source: page));
				button.SetBinding(ImageButton.CommandProperty, new Binding(commandPath, source: page));
				button.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
				button.HeightRequest = 40;
				button.WidthRequest = 40;
				button.CornerRadius = 20;
				button.VerticalOptions = LayoutOptions.EndAndExpand;
				button.HorizontalOptions = LayoutOptions.Center;
				button.BackgroundColor = FindResource<Color>("BlueElectriqueEvrenix");
				button.Padding = new Thickness(13);
				button.Triggers.Add(CreateReadOnlyTrigger(typeof(ImageButton), page, VisualElement.BackgroundColorProperty, Color.LightGray));
				return button;
			}

			/// <summary>
			/// Builds a trigger that sets one property to the given value while the page's
			/// BindingContext.IsReadOnly matches "True". When the condition stops matching, the
			/// property returns to its previous value.
			/// </summary>
			private static DataTrigger CreateReadOnlyTrigger(Type targetType, object page, BindableProperty property, object value)
			{
				var trigger = new DataTrigger(targetType)
				{
					Binding = new Binding("BindingContext.IsReadOnly", source: page),
					Value = "True"
				};
				trigger.Setters.Add(new Setter { Property = property, Value = value });
				return trigger;
			}

			private T FindResource<T>(string key)
			{
				// Page resources win over application resources when both define the same key.
				if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
					return (T)value;
				// If the key is in neither dictionary, value stays null. The cast then yields null
				// for reference types, but throws for value types such as double or Color.
				Application.Current.Resources.TryGetValue(key, out value);
				return (T)value;
			}
		}
	}
}

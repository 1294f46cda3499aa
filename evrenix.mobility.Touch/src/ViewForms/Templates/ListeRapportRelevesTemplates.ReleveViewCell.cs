/*
 * Builds, in code, the list cell that shows one relevé: a horizontal row with a thin coloured bar
 * on the left and a clipped frame on the right. The frame holds a swipe view whose left items hold
 * a delete action, and whose content is a tappable row with an icon, a title, a place, a
 * description and a bottom divider. Every colour, style, font, size and converter is fetched by
 * key through GetResource, so each key must exist either here or in the application resources, or
 * building the cell throws. Per-item values such as margins, corner radii, texts, ReadOnly, IsLast
 * and Id come from the item bound to the cell. The delete and open commands come from the binding
 * context of the enclosing ListView instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using ZenriVan;
using Syncfusion.SfBarcode.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfImageEditor.XForms;
using System.Dynamic;
using Microsoft.AppCenter.Crashes;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
	public partial class ListeRapportRelevesTemplates : ResourceDictionary
	{
		#region Releve template
		/// <summary>
		/// Checks this dictionary before the application resources, so a local entry wins over an
		/// application entry with the same key. The cast is an unboxing cast for value types, so
		/// the stored object must already be exactly T: a boxed int under a key read as double
		/// throws InvalidCastException.
		/// </summary>
		private T GetResource<T>(string key)
		{
			if (TryGetValue(key, out object value))
				return (T)value;
			// With no running Application, only this dictionary is searched and a missing key goes
			// straight to the exception.
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return (T)value;
			throw new KeyNotFoundException("StaticResource not found for key " + key);
		}

		/// <summary>
		/// Each call builds a fresh, independent element tree, so every cell owns its own views and
		/// bindings and shares only the resource objects fetched by key.
		/// </summary>
		private ViewCell CreateReleveViewCell()
		{
			var rootLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0d,
				BackgroundColor = GetResource<Color>("LightGrayEvrenix")
			};

			// Coloured separator line on the left
			var separatorFrame = new PancakeView
			{
				Padding = new Thickness(0d),
				IsClippedToBounds = true
			};
			// Corner radius and margin of the left bar are bound rather than fixed, so each item
			// can shape its own bar.
			separatorFrame.SetBinding(PancakeView.CornerRadiusProperty, new Binding("CornerRadiusSeparatorLine"));
			separatorFrame.SetBinding(View.MarginProperty, new Binding("MarginSeparatorLine"));
			separatorFrame.Content = new BoxView
			{
				WidthRequest = 4d,
				BackgroundColor = GetResource<Color>("GrayEvrenix"),
				VerticalOptions = LayoutOptions.Fill
			};
			rootLayout.Children.Add(separatorFrame);

			var releveFrame = new PancakeView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
				IsClippedToBounds = true,
				Padding = new Thickness(0d)
			};
			releveFrame.SetBinding(View.MarginProperty, new Binding("MarginReleve"));
			releveFrame.SetBinding(PancakeView.CornerRadiusProperty, new Binding("CornerRadiusReleve"));

			var swipeView = new SwipeView();

			// Delete action
			var swipeItems = new SwipeItems { Mode = SwipeMode.Reveal };
			var deleteItem = new SwipeItemView
			{
				Style = GetResource<Style>("style_swipeViewItem_small")
			};
			// The command is found on the BindingContext of the nearest ListView ancestor, not on
			// the item. The binding resolves only while the cell sits inside a ListView. The
			// parameter "." passes the whole item to the command.
			deleteItem.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.DeleteReleveCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
			deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
			// NegateBooleanConverter turns ReadOnly into visibility, so a read-only item shows no
			// delete action: ReadOnly true gives IsVisible false.
			deleteItem.SetBinding(VisualElement.IsVisibleProperty, new Binding("ReadOnly",
				converter: GetResource<IValueConverter>("NegateBooleanConverter")));
			var deleteLayout = new FlexLayout
			{
				Style = GetResource<Style>("style_swipeViewItem_FlexLayout"),
				BackgroundColor = GetResource<Color>("Candy2")
			};
			var deleteIcon = new Label
			{
				Style = GetResource<Style>("fa-trash-o"),
				TextColor = Color.White,
				FontSize = GetResource<double>("fa-small")
			};
			deleteLayout.Children.Add(deleteIcon);
			deleteItem.Content = deleteLayout;
			swipeItems.Add(deleteItem);
			// Assigning to LeftItems places the delete action on the left side of the swipe view.
			// Reveal mode keeps the revealed item open after the swipe instead of running it at
			// once.
			swipeView.LeftItems = swipeItems;

			var contentLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0d,
				BackgroundColor = Color.Transparent
			};

			var tappedLayout = new CustomTappedStackLayout
			{
				BackgroundColor = GetResource<Color>("White"),
				TappedBackgroundColor = GetResource<Color>("RollOver"),
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(15d, 5d),
				Spacing = 15d
			};
			// The open command also lives on the ListView's context, but unlike delete it receives
			// only the item's Id, not the whole item.
			tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenReleveCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
			tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Id"));

			var releveImage = new Xamarin.Forms.Image
			{
				WidthRequest = 20d,
				Margin = new Thickness(0d),
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			};
			var imageExtension = new FileImageExtension { Path = "releves_libres.png" };
			// Builds the image source the way the FileImage markup extension would in XAML,
			// passing no service provider.
			releveImage.Source = ((IMarkupExtension<FileImageSource>)imageExtension).ProvideValue(null);
			tappedLayout.Children.Add(releveImage);

			var textLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				Spacing = 2d,
				Padding = new Thickness(0d)
			};

			var upperFirstCharConverter = GetResource<IValueConverter>("UpperFirstCharConverter");

			// Title
			var titleLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				MaxLines = 2,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Fill,
				FontFamily = GetResource<string>("RegularFont"),
				FontSize = GetResource<double>("MediumTextSize"),
				TextColor = GetResource<Color>("BlueEvrenix")
			};
			Grid.SetColumn(titleLabel, 0);
			Grid.SetRow(titleLabel, 0);
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: upperFirstCharConverter));
			textLayout.Children.Add(titleLabel);

			// Place
			var lieuLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				MaxLines = 2,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Fill,
				FontFamily = GetResource<string>("RegularFont"),
				FontSize = GetResource<double>("MediumTextSize"),
				TextColor = GetResource<Color>("GrayEvrenix")
			};
			Grid.SetColumn(lieuLabel, 0);
			Grid.SetRow(lieuLabel, 1);
			lieuLabel.SetBinding(Label.TextProperty, new Binding("Lieu", converter: upperFirstCharConverter));
			// Visibility of the place line follows Lieu through StringEmptyBooleanConverter, while
			// its text goes through the same upper-first-character converter as the title and
			// description.
			lieuLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lieu",
				converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")));
			textLayout.Children.Add(lieuLabel);

			// Description
			var descriptionLabel = new Label
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontFamily = GetResource<string>("RegularFont"),
				FontSize = GetResource<double>("DefaultTextSize"),
				TextColor = Color.Black
			};
			Grid.SetColumn(descriptionLabel, 0);
			Grid.SetRow(descriptionLabel, 2);
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description", converter: upperFirstCharConverter));
			textLayout.Children.Add(descriptionLabel);

			tappedLayout.Children.Add(textLayout);
			contentLayout.Children.Add(tappedLayout);

			// Bottom separator, hidden on the last item
			var bottomLine = new BoxView
			{
				HeightRequest = 2d,
				BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// IsLast is negated, so the divider shows under every item except the one flagged as
			// last. For example, IsLast false gives IsVisible true.
			bottomLine.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLast",
				converter: GetResource<IValueConverter>("NegateBooleanConverter")));
			contentLayout.Children.Add(bottomLine);

			swipeView.Content = contentLayout;
			releveFrame.Content = swipeView;
			rootLayout.Children.Add(releveFrame);

			// The whole row becomes the ViewCell's View, so the margins and corner radii bound
			// above shape the visible edge of each cell.
			return new ViewCell { View = rootLayout };
		}
		#endregion
	}
}

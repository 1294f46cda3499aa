/*
 * Builds the item template for a list of tappable, rounded rows, each showing a bound icon, a thin
 * divider, a one-line title and a trailing chevron. The views nest as PancakeView, then Frame,
 * then a CustomTappedStackLayout that holds a grid and the chevron label. Each row binds
 * "Command", "Icone" and "Title" against whatever item the list sets as its binding context.
 * Colors, fonts, sizes and the chevron style are read from application resources each time a row
 * is built.
 */
using evrenix.mobility.Touch.ViewModels.Article;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.Cultures;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageButton = Xamarin.Forms.ImageButton;
using System.Resources;
using evrenix.mobility.Touch.Extensions;


namespace evrenix.mobility.Touch.ViewForms.Article
{
	public partial class FicheArticleView : ContentPage, IBasePage
	{
		/// <summary>
		/// The lambda inside the template runs once per displayed item, so every row gets its own
		/// view instances rather than sharing one tree.
		/// </summary>
		private DataTemplate LoadDataTemplate()
		{
			
			DataTemplate FicheListeItem = new DataTemplate(() =>
			{
				Frame frame = new Frame();
				// The 2-unit bottom padding leaves a thin strip below the frame inside the rounded
				// outline.
				Xamarin.Forms.PancakeView.PancakeView roundFrame = new Xamarin.Forms.PancakeView.PancakeView()
				{
					CornerRadius=10,
					IsClippedToBounds=true,
					Padding= new Thickness(0, 0, 0, 2)
				};
				// Zero padding and clipping on the frame let the stack's background fill the
				// rounded corners.
				frame.Padding = 0;
				frame.CornerRadius = 10;
				frame.HasShadow = false;
				frame.IsClippedToBounds = true;

				CustomControls.CustomTappedStackLayout stackDocuments = new CustomControls.CustomTappedStackLayout();
				stackDocuments.StyleId = "documents";
				stackDocuments.Orientation = StackOrientation.Horizontal;
				stackDocuments.Padding = new Thickness(20, 10);
				// These casts need resources of exactly these types under these keys, or building
				// a row fails.
				stackDocuments.TappedBackgroundColor =(Color) Application.Current.Resources["GrisClair4"];
				stackDocuments.BackgroundColor = (Color)Application.Current.Resources["White"];
				// Tapping the row runs the item's Command, with the tapped color taken from
				// "GrisClair4".
				stackDocuments.SetBinding(CustomControls.CustomTappedStackLayout.CommandProperty, "Command");
				StackLayout stackRow;
				Grid grid;
				stackRow = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
				// With ColumnSpacing 0, a grid 300 units wide splits into 40 for the icon, 1 for
				// the divider and 259 for the title.
				grid = new Grid()
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(40) },
						new ColumnDefinition { Width = new GridLength(1) },
						new ColumnDefinition { Width = GridLength.Star }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(40) }
					},
					ColumnSpacing=0,
					HorizontalOptions=LayoutOptions.FillAndExpand,
					VerticalOptions=LayoutOptions.FillAndExpand
				};
				var icon = new Image()
				{
					Aspect=Aspect.AspectFit,
					Scale=1.2,
					VerticalOptions=LayoutOptions.CenterAndExpand,
					HorizontalOptions=LayoutOptions.CenterAndExpand
				};
				icon.SetBinding(Image.SourceProperty, "Icone");
				// The 20-unit right padding inside the 40-unit column leaves about 20 units of
				// width for the icon.
				var stackImage = new StackLayout()
				{
					Padding= new Thickness(0,0,20,0),
					Orientation=StackOrientation.Vertical,
					HorizontalOptions=LayoutOptions.FillAndExpand,
					VerticalOptions= LayoutOptions.FillAndExpand,
					Children =
					{
						icon
					}
				};
				grid.Children.Add(stackImage, 0, 0);
				grid.Children.Add(
					new BoxView()
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"],
						VerticalOptions = LayoutOptions.FillAndExpand
					}, 1, 0);
				// MaxLines 1 with tail truncation keeps long titles to one line so every row stays
				// the same height.
				var titleLabel = new Label
				{
					TextColor = (Color)Application.Current.Resources["BlueMarineEvrenix"],
					MaxLines = 1,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment=TextAlignment.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					FontSize= (double)Application.Current.Resources["MediumTextSize"],
					FontFamily= (string)Application.Current.Resources["SemiBoldFont"]
				};
				titleLabel.SetBinding(Label.TextProperty, "Title");
				grid.Children.Add(
					new StackLayout()
					{
						Padding = new Thickness(15, 0),
						Orientation = StackOrientation.Vertical,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						Children =
						{
							titleLabel
						}
					}, 2, 0);
				stackRow.Children.Add(grid);
				stackDocuments.Children.Add(stackRow);
				// LayoutOptions.End places the chevron after the expanding content column.
				stackDocuments.Children.Add(
					new Label
					{
						Style =(Style) Application.Current.Resources["fa-angle-right"],
						TextColor = Color.LightGray,
						HorizontalOptions = LayoutOptions.End,
						Margin = new Thickness(0),
						VerticalOptions = LayoutOptions.Center,
					});
				
				frame.Content = stackDocuments;
				roundFrame.Content = frame;
				return roundFrame;
			});
			return FicheListeItem;
		}
	}
}

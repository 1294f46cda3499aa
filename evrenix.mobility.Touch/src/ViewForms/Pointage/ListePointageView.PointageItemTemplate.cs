/*
 * Builds in code the row shown for each item of the pointage list: a ViewCell holding a framed,
 * tappable horizontal layout with a coloured status stripe and a four-column grid.
 * LoadDataTemplate looks up styles, fonts and converters through a local helper that prefers the
 * page's own resources, then binds each label to a property of the item that becomes the cell's
 * BindingContext. Tap and long-press commands are bound to the page's BindingContext instead, with
 * the item passed as the parameter. Each call produces a fresh element tree that shares no
 * controls with other calls.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Pointage
{
    public partial class ListePointageView : ContentPage, IBasePage
    {
    	/// <summary>
    	/// Returns the finished ViewCell typed as object. Nothing is cached, so calling this once
    	/// per row gives every row its own controls and bindings.
    	/// </summary>
    	internal object LoadDataTemplate ()
    	{
    		// Looks in the page's dictionary first and falls back to the application dictionary,
    		// whose indexer throws if the key is in neither. The casts at each call site throw if
    		// a resource has a different type, for example a font size that is not stored as a
    		// double.
    		object Resource (string key) => Resources.TryGetValue (key, out object value) ? value : Application.Current.Resources [key];

    		// The page is captured as an explicit binding source because inside the cell the
    		// BindingContext is the list item, which does not carry the page's commands.
    		object page = this.FindByName<object> ("listePointageContentPage");
    		IValueConverter toUpperConverter = (IValueConverter)Resource ("ToUpperConverter");

    		ViewCell viewCell = new ViewCell ();
    		// Gives the cell its own name scope, so names resolved inside it belong to this cell
    		// and not to the page or to other rows.
    		Xamarin.Forms.Internals.NameScope.SetNameScope (viewCell, new Xamarin.Forms.Internals.NameScope ());

    		Frame itemFrame = new Frame {
    			HorizontalOptions = LayoutOptions.FillAndExpand,
    			Style = (Style)Resource ("style_list_item_frame"),
    			MinimumHeightRequest = 75d
    		};

    		CustomTappedStackLayout itemLayout = new CustomTappedStackLayout {
    			HorizontalOptions = LayoutOptions.FillAndExpand,
    			Orientation = StackOrientation.Horizontal,
    			Spacing = 0d,
    			Style = (Style)Resource ("style_list_item_stackLayout")
    		};
    		// A short tap runs the page's EditPointageCommand, and the "." binding on the next
    		// line hands it the whole item as the parameter.
    		itemLayout.SetBinding (CustomTappedStackLayout.CommandProperty, new Binding ("BindingContext.EditPointageCommand", source: page));
    		itemLayout.SetBinding (CustomTappedStackLayout.CommandParameterProperty, new Binding ("."));
    		// A long press goes through the same pattern to LongPressCommand, again with the item
    		// as the parameter.
    		itemLayout.SetBinding (CustomTappedStackLayout.PressCommandProperty, new Binding ("BindingContext.LongPressCommand", source: page));
    		itemLayout.SetBinding (CustomTappedStackLayout.PressCommandParameterProperty, new Binding ("."));

    		BoxView statusBar = new BoxView {
    			WidthRequest = 4d,
    			VerticalOptions = LayoutOptions.FillAndExpand,
    			HorizontalOptions = LayoutOptions.Start
    		};
    		// The same CouleurStatut value also colours the status badge in the fourth column, so
    		// the stripe and the badge always show the same colour.
    		statusBar.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("CouleurStatut"));
    		itemLayout.Children.Add (statusBar);

    		// The three star columns split whatever width the fixed 100-unit fourth column leaves.
    		// For example, a grid 420 wide minus 10 of padding on each side leaves 400, the fourth
    		// column takes 100, and each star column gets 100.
    		Grid grid = new Grid {
    			ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter ().ConvertFromInvariantString ("*,*,*,100"),
    			RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter ().ConvertFromInvariantString ("Auto"),
    			ColumnSpacing = 0d,
    			RowSpacing = 0d,
    			HorizontalOptions = LayoutOptions.FillAndExpand,
    			Padding = new Thickness (10d)
    		};

    		// Date column
    		StackLayout dateLayout = new StackLayout {
    			Orientation = StackOrientation.Vertical,
    			Spacing = 0d,
    			VerticalOptions = LayoutOptions.Center
    		};
    		Grid.SetColumn (dateLayout, 0);
    		Grid.SetRow (dateLayout, 0);

    		Label dateTitle = new Label {
    			TextColor = Color.LightGray,
    			HorizontalTextAlignment = TextAlignment.Center,
    			FontFamily = (string)Resource ("RegularFont"),
    			FontSize = (double)Resource ("DefaultTextSize")
    		};
    		// The default heading is the "planned" text. The trigger below replaces it with the
    		// "completed" text only when State equals ListPointageState.DONE ("1").
    		dateTitle.SetBinding (Label.TextProperty, new Binding (".", converter: toUpperConverter, source: Trad.prevu_le));
    		// The trigger compares the item's State with the string "1"; for any other value the
    		// default heading bound above stays in place.
    		DataTrigger realiseTrigger = new DataTrigger (typeof (Label)) {
    			Binding = new Binding ("State"),
    			Value = "1"
    		};
    		realiseTrigger.Setters.Add (new Setter {
    			Property = Label.TextProperty,
    			Value = new Binding (".", converter: toUpperConverter, source: Trad.realise_le)
    		});
    		dateTitle.Triggers.Add (realiseTrigger);
    		dateLayout.Children.Add (dateTitle);

    		Label dateValue = new Label {
    			HorizontalTextAlignment = TextAlignment.Center,
    			TextColor = (Color)Resource ("BlueMarineEvrenix"),
    			FontFamily = (string)Resource ("SemiBoldFont"),
    			FontSize = (double)Resource ("DefaultTextSize")
    		};
    		// The heading here is fixed, and the value under it comes from SubTitle.
    		dateValue.SetBinding (Label.TextProperty, new Binding ("SubTitle"));
    		dateLayout.Children.Add (dateValue);
    		grid.Children.Add (dateLayout);

    		// Time column
    		StackLayout timeLayout = new StackLayout {
    			Orientation = StackOrientation.Vertical,
    			Spacing = 0d,
    			VerticalOptions = LayoutOptions.Center
    		};
    		Grid.SetColumn (timeLayout, 1);
    		Grid.SetRow (timeLayout, 0);

    		Label timeTitle = new Label {
    			HorizontalTextAlignment = TextAlignment.Center,
    			TextColor = Color.LightGray,
    			FontFamily = (string)Resource ("RegularFont"),
    			FontSize = (double)Resource ("DefaultTextSize")
    		};
    		timeTitle.SetBinding (Label.TextProperty, new Binding (".", converter: toUpperConverter, source: Trad.heure));
    		timeLayout.Children.Add (timeTitle);

    		Label timeValue = new Label {
    			HorizontalTextAlignment = TextAlignment.Center,
    			TextColor = (Color)Resource ("BlueMarineEvrenix"),
    			FontFamily = (string)Resource ("SemiBoldFont"),
    			FontSize = (double)Resource ("DefaultTextSize")
    		};
    		// The value in the second column is bound to ShapeType as it stands.
    		timeValue.SetBinding (Label.TextProperty, new Binding ("ShapeType"));
    		timeLayout.Children.Add (timeValue);
    		grid.Children.Add (timeLayout);

    		// Duration column
    		StackLayout durationLayout = new StackLayout {
    			Orientation = StackOrientation.Vertical,
    			Spacing = 0d,
    			VerticalOptions = LayoutOptions.Center
    		};
    		Grid.SetColumn (durationLayout, 2);
    		Grid.SetRow (durationLayout, 0);

    		Label durationTitle = new Label {
    			TextColor = Color.LightGray,
    			HorizontalTextAlignment = TextAlignment.Center,
    			FontFamily = (string)Resource ("RegularFont"),
    			FontSize = (double)Resource ("DefaultTextSize")
    		};
    		durationTitle.SetBinding (Label.TextProperty, new Binding (".", converter: toUpperConverter, source: Trad.duree));
    		durationLayout.Children.Add (durationTitle);

    		Label durationValue = new Label {
    			HorizontalTextAlignment = TextAlignment.Center,
    			TextColor = (Color)Resource ("BlueMarineEvrenix"),
    			FontFamily = (string)Resource ("SemiBoldFont"),
    			FontSize = (double)Resource ("DefaultTextSize")
    		};
    		// The value in the third column is bound to Description as it stands.
    		durationValue.SetBinding (Label.TextProperty, new Binding ("Description"));
    		durationLayout.Children.Add (durationValue);
    		grid.Children.Add (durationLayout);

    		// Status column
    		StackLayout statusLayout = new StackLayout {
    			Orientation = StackOrientation.Vertical,
    			VerticalOptions = LayoutOptions.Center,
    			HorizontalOptions = LayoutOptions.FillAndExpand,
    			Spacing = 5d
    		};
    		Grid.SetColumn (statusLayout, 3);
    		Grid.SetRow (statusLayout, 0);

    		Frame etatFrame = new Frame {
    			HasShadow = false,
    			CornerRadius = 10f,
    			HorizontalOptions = LayoutOptions.FillAndExpand,
    			Margin = new Thickness (10d, 0d, 0d, 0d),
    			Padding = new Thickness (10d, 5d),
    			BackgroundColor = (Color)Resource ("BlueEvrenix")
    		};
    		// Whether the badge is visible depends on Persistent.Etat passed through
    		// StringEmptyBooleanConverter, while the label inside reads one level deeper from
    		// Persistent.Etat.Libelle.
    		etatFrame.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Persistent.Etat", converter: (IValueConverter)Resource ("StringEmptyBooleanConverter")));

    		Label etatLabel = new Label {
    			TextColor = Color.White,
    			VerticalTextAlignment = TextAlignment.Center,
    			HorizontalTextAlignment = TextAlignment.Center,
    			HorizontalOptions = LayoutOptions.Fill,
    			FontFamily = (string)Resource ("SemiBoldFont"),
    			FontSize = (double)Resource ("SmallTextSize")
    		};
    		etatLabel.SetBinding (Label.TextProperty, new Binding ("Persistent.Etat.Libelle", converter: toUpperConverter));
    		etatFrame.Content = etatLabel;
    		statusLayout.Children.Add (etatFrame);

    		Frame statutFrame = new Frame {
    			HasShadow = false,
    			WidthRequest = 100d,
    			HorizontalOptions = LayoutOptions.FillAndExpand,
    			CornerRadius = 10f,
    			Margin = new Thickness (10d, 0d, 0d, 0d),
    			Padding = new Thickness (10d, 5d)
    		};
    		statutFrame.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("CouleurStatut"));

    		Label statutLabel = new Label {
    			TextColor = Color.White,
    			VerticalTextAlignment = TextAlignment.Center,
    			HorizontalTextAlignment = TextAlignment.Center,
    			FontFamily = (string)Resource ("SemiBoldFont"),
    			FontSize = (double)Resource ("SmallTextSize")
    		};
    		// The badge text is CSSName shown in upper case, drawn on the CouleurStatut background
    		// set just above.
    		statutLabel.SetBinding (Label.TextProperty, new Binding ("CSSName", converter: toUpperConverter));
    		statutFrame.Content = statutLabel;
    		statusLayout.Children.Add (statutFrame);
    		grid.Children.Add (statusLayout);

    		itemLayout.Children.Add (grid);
    		itemFrame.Content = itemLayout;
    		// The outer frame, holding the tappable layout with the stripe and the grid, becomes
    		// the cell's only view.
    		viewCell.View = itemFrame;
    		return viewCell;
    	}
    }
}

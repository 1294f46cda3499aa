/*
 * Builds, in code, the list cell for one purchase delivery: a tappable card whose header holds a
 * grey reference badge, a status text and a matching status dot, followed by the supplier name and
 * the delivery date. Styles, fonts, colours and converters are looked up by key through
 * GetResource, which checks the page's resources before the application's. Labels bind to the
 * row's item. The tap command binds to the page's binding context, so tapping a card hands that
 * item to OpenDeliveryNoteCommand.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.UIKit;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat;

public partial class ListeLivraisonAchatView : ContentPage, IBasePage
{

    /// <summary>
    /// Reads the key from the page's own ResourceDictionary when it is present and contains the
    /// key, otherwise from Application.Current.Resources, whose indexer throws KeyNotFoundException
    /// if the key is missing there too. Callers cast the result directly, so a resource of the
    /// wrong type fails with InvalidCastException.
    /// </summary>
    private object GetResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current.Resources[key];
    }

    /// <summary>
    /// Each call creates a new, independent element tree for one cell; only the looked-up resources
    /// are shared between cells.
    /// </summary>
    private ViewCell LoadLivraisonTemplate()
    {
        var frame = new Frame
        {
            Style = (Style)GetResource("style_list_item_frame"),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        var stack = new CustomTappedStackLayout
        {
            Style = (Style)GetResource("style_list_item_stackLayout")
        };
        // source: this resolves the path against the page rather than the row item, which has no
        // such command; the cell therefore reaches the page view model's command.
        stack.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenDeliveryNoteCommand", source: this));
        // "." passes the whole row item as the command parameter.
        stack.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));
        stack.HorizontalOptions = LayoutOptions.FillAndExpand;
        stack.Spacing = 0d;
        stack.Padding = new Thickness(10d);

        // Column widths: auto for the reference badge, the remaining space for the status text,
        // and a fixed 16 units matching the 16x16 status dot; the single row is 22 units high.
        var header = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            ColumnSpacing = 5d,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = new GridLength(16d) }
            },
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(22d) }
            },
            Margin = new Thickness(0d, 0d, 0d, 10d)
        };

        var referenceFrame = new Frame
        {
            BackgroundColor = (Color)GetResource("GrayEvrenix"),
            HasShadow = false,
            IsClippedToBounds = true,
            Padding = new Thickness(8d, 2d),
            VerticalOptions = LayoutOptions.EndAndExpand,
            CornerRadius = 10f
        };
        Grid.SetColumn(referenceFrame, 0);
        Grid.SetRow(referenceFrame, 0);

        var referenceLabel = new Label
        {
            TextColor = Color.White,
            FontSize = (double)GetResource("DefaultTextSize"),
            FontFamily = (string)GetResource("RegularFont"),
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Start
        };
        var numberSpan = new Span();
        // This span shows a translated word rather than item data: Trad.num_bl is the binding
        // source, "." binds to that source itself, and the converter capitalises its first
        // character.
        numberSpan.SetBinding(Span.TextProperty, new Binding(".", converter: (IValueConverter)GetResource("UpperFirstCharConverter"), source: Trad.num_bl));
        var referenceSpan = new Span();
        // The format puts two spaces before the reference, so a ReferenceBL of "A12" shows as "
        // A12" after the translated prefix.
        referenceSpan.SetBinding(Span.TextProperty, new Binding("Persistent.ReferenceBL", stringFormat: "  {0}"));
        var referenceText = new FormattedString();
        referenceText.Spans.Add(numberSpan);
        referenceText.Spans.Add(referenceSpan);
        referenceLabel.FormattedText = referenceText;
        referenceFrame.Content = referenceLabel;
        header.Children.Add(referenceFrame);

        var statusLabel = new Label
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetColumn(statusLabel, 1);
        Grid.SetRow(statusLabel, 0);
        statusLabel.SetBinding(Label.TextProperty, new Binding("TextStatut"));
        statusLabel.FontFamily = (string)GetResource("RegularFont");
        statusLabel.FontSize = (double)GetResource("MediumTextSize");
        // ColorStatut colours both the status text and the dot, so the two always match.
        statusLabel.SetBinding(Label.TextColorProperty, new Binding("ColorStatut"));
        statusLabel.HorizontalTextAlignment = TextAlignment.End;
        // One line with tail truncation keeps a long status inside the star column instead of
        // wrapping past the fixed 22-unit row.
        statusLabel.MaxLines = 1;
        statusLabel.LineBreakMode = LineBreakMode.TailTruncation;
        statusLabel.VerticalTextAlignment = TextAlignment.Center;
        header.Children.Add(statusLabel);

        // A corner radius of 8 is half the 16-unit size, so the box draws as a circle.
        var statusDot = new BoxView
        {
            HeightRequest = 16d,
            WidthRequest = 16d,
            CornerRadius = new CornerRadius(8d)
        };
        Grid.SetColumn(statusDot, 2);
        Grid.SetRow(statusDot, 0);
        statusDot.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorStatut"));
        statusDot.VerticalOptions = LayoutOptions.CenterAndExpand;
        header.Children.Add(statusDot);

        stack.Children.Add(header);

        var supplierLabel = new Label();
        supplierLabel.SetBinding(Label.TextProperty, new Binding("Persistent.Fournisseur.Libelle", converter: (IValueConverter)GetResource("UpperFirstCharConverter")));
        supplierLabel.TextColor = Color.Black;
        supplierLabel.FontSize = (double)GetResource("MediumTextSize");
        supplierLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
        supplierLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
        supplierLabel.HorizontalTextAlignment = TextAlignment.Start;
        supplierLabel.FontFamily = (string)GetResource("RegularFont");
        stack.Children.Add(supplierLabel);

        var dateLabel = new Label
        {
            TextColor = (Color)GetResource("GrayEvrenix"),
            FontSize = (double)GetResource("DefaultTextSize"),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            FontFamily = (string)GetResource("RegularFont")
        };
        var onSpan = new Span();
        // Same pattern as the reference prefix, with Trad.le as the bound source.
        onSpan.SetBinding(Span.TextProperty, new Binding(".", converter: (IValueConverter)GetResource("UpperFirstCharConverter"), source: Trad.le));
        var dateSpan = new Span();
        // The converter receives "DATETIME" as its parameter; its output then gets one leading
        // space from the format.
        dateSpan.SetBinding(Span.TextProperty, new Binding("Persistent.DateLivraison",
            converter: (IValueConverter)GetResource("DateTimeToStringConverter"),
            converterParameter: "DATETIME",
            stringFormat: " {0}"));
        var dateText = new FormattedString();
        dateText.Spans.Add(onSpan);
        dateText.Spans.Add(dateSpan);
        dateLabel.FormattedText = dateText;
        stack.Children.Add(dateLabel);

        frame.Content = stack;
        // The frame is the cell's root view; the stack with all the content sits inside it.
        return new ViewCell { View = frame };
    }
}

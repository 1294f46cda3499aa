/*
 * Builds, in code, a list-cell template for agenda entries: a ViewCell holding a rounded
 * PancakeView, which holds a coloured vertical stack with up to three centred labels. Colour,
 * label text, label visibility and the bold font all bind to properties under Model on each item's
 * BindingContext. Styles, converters and fonts are looked up by key through ResolveStaticResource,
 * first in this dictionary and then in the application's resources, so those keys must exist
 * before the template is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class AgendaTemplates : ResourceDictionary
    {
        /// <summary>
        /// Returns object, not ViewCell, so the result must be cast by the caller; every call
        /// builds a new, independent view tree.
        /// </summary>
        private object LoadAgendaItemTemplate()
        {
            var viewCell = new global::Xamarin.Forms.ViewCell();
            var pancakeView = new global::Xamarin.Forms.PancakeView.PancakeView();
            var outerStack = new global::Xamarin.Forms.StackLayout();
            var innerStack = new global::Xamarin.Forms.StackLayout();

            // Thickness(20, 20) sets horizontal and vertical margin, so all four sides get 20
            // units.
            pancakeView.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(20d, 20d));
            // Zero padding, clipping and a corner radius of 10 make the outer stack's bound
            // background fill the card right to its rounded edges without square corners showing.
            pancakeView.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0d));
            pancakeView.SetValue(global::Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, ((global::Xamarin.Forms.CornerRadius)new global::Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString(@"10")));
            pancakeView.SetValue(global::Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            outerStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
            // The inner padding of 10 keeps the text inset from the coloured background, which
            // covers the whole card.
            outerStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10d));
            // The card colour comes from each item's Model.BackColor, so items can be coloured one
            // by one.
            outerStack.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Binding(@"Model.BackColor"));
            innerStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
            innerStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);

            var labelLibelle = new global::Xamarin.Forms.Label();
            // Local values set below, such as alignment and horizontal options, take precedence
            // over any setters in this style.
            labelLibelle.Style = (global::Xamarin.Forms.Style)ResolveStaticResource(@"messageInformatif");
            labelLibelle.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding(@"Model.Libelle"));
            labelLibelle.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, (Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString(@"Center"));
            labelLibelle.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            // Visibility uses the same Model.Libelle value as the text, passed through the
            // converter resource, so whether the label shows follows its text.
            labelLibelle.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding(@"Model.Libelle", converter: (global::Xamarin.Forms.IValueConverter)ResolveStaticResource(@"StringEmptyBooleanConverter")));
            // The trigger only changes FontFamily, to the SemiBoldFont resource, while Model.Bold
            // matches the string "True"; when it stops matching, the style's font returns.
            var datatriggerLibelle = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
            datatriggerLibelle.Binding = new global::Xamarin.Forms.Binding(@"Model.Bold");
            datatriggerLibelle.Value = "True";
            datatriggerLibelle.Setters.Add(new global::Xamarin.Forms.Setter
            {
                Property = global::Xamarin.Forms.Label.FontFamilyProperty,
                Value = ResolveStaticResource(@"SemiBoldFont"),
            });
            // Each label gets its own trigger instance instead of sharing one object.
            labelLibelle.Triggers.Add(datatriggerLibelle);
            innerStack.Children.Add(labelLibelle);

            // Same pattern as the first label, bound to Model.Title; here the style is set after
            // the local values, which gives the same result because local values win either way.
            var labelTitle = new global::Xamarin.Forms.Label();
            labelTitle.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, (Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString(@"Center"));
            labelTitle.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            labelTitle.Style = (global::Xamarin.Forms.Style)ResolveStaticResource(@"messageInformatif");
            labelTitle.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding(@"Model.Title"));
            labelTitle.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding(@"Model.Title", converter: (global::Xamarin.Forms.IValueConverter)ResolveStaticResource(@"StringEmptyBooleanConverter")));
            var datatriggerTitle = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
            datatriggerTitle.Binding = new global::Xamarin.Forms.Binding(@"Model.Bold");
            datatriggerTitle.Value = "True";
            datatriggerTitle.Setters.Add(new global::Xamarin.Forms.Setter
            {
                Property = global::Xamarin.Forms.Label.FontFamilyProperty,
                Value = ResolveStaticResource(@"SemiBoldFont"),
            });
            labelTitle.Triggers.Add(datatriggerTitle);
            innerStack.Children.Add(labelTitle);

            // Third label, bound to Model.Parc, built the same way with its own visibility binding
            // and bold trigger.
            var labelParc = new global::Xamarin.Forms.Label();
            labelParc.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, (Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString(@"Center"));
            labelParc.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            labelParc.Style = (global::Xamarin.Forms.Style)ResolveStaticResource(@"messageInformatif");
            labelParc.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding(@"Model.Parc"));
            labelParc.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding(@"Model.Parc", converter: (global::Xamarin.Forms.IValueConverter)ResolveStaticResource(@"StringEmptyBooleanConverter")));
            var datatriggerParc = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
            datatriggerParc.Binding = new global::Xamarin.Forms.Binding(@"Model.Bold");
            datatriggerParc.Value = "True";
            datatriggerParc.Setters.Add(new global::Xamarin.Forms.Setter
            {
                Property = global::Xamarin.Forms.Label.FontFamilyProperty,
                Value = ResolveStaticResource(@"SemiBoldFont"),
            });
            labelParc.Triggers.Add(datatriggerParc);
            innerStack.Children.Add(labelParc);

            outerStack.Children.Add(innerStack);
            // Setting ContentProperty places the outer stack inside the rounded card; the inner
            // stack was already added to it above.
            pancakeView.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, outerStack);
            viewCell.View = pancakeView;
            return viewCell;
        }

        /// <summary>
        /// Looks up a resource by key when the template is built, not later when the cell is shown,
        /// so a missing key fails at once.
        /// </summary>
        private object ResolveStaticResource(string key)
        {
            // Entries in this dictionary win over application-level entries with the same key.
            if (TryGetValue(key, out var value))
                return value;
            // Application.Current can be null, and then only this dictionary is searched.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A key missing from both places throws XamlParseException naming the key, instead of
            // returning null into a cast.
            throw new XamlParseException($"StaticResource not found for key {key}");
        }
    }
}

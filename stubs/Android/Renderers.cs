// Stand-in for Xamarin.Forms.Platform.Android's renderers: each one holds its Forms element and a
// native view kept in step with it (text, hint, taps, focus), as Android's renderers do.
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AButton = Android.Widget.Button;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;
using Button = Xamarin.Forms.Button;
using ImageButton = Xamarin.Forms.ImageButton;
using ListView = Xamarin.Forms.ListView;
using SearchBar = Xamarin.Forms.SearchBar;
using TimePicker = Xamarin.Forms.TimePicker;
using View = Xamarin.Forms.View;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(Label), typeof(LabelRenderer))]
[assembly: ExportRenderer(typeof(Button), typeof(ButtonRenderer))]
[assembly: ExportRenderer(typeof(ImageButton), typeof(ImageButtonRenderer))]
[assembly: ExportRenderer(typeof(Entry), typeof(EntryRenderer))]
[assembly: ExportRenderer(typeof(Editor), typeof(EditorRenderer))]
[assembly: ExportRenderer(typeof(SearchBar), typeof(SearchBarRenderer))]
[assembly: ExportRenderer(typeof(ListView), typeof(ListViewRenderer))]
[assembly: ExportRenderer(typeof(WebView), typeof(WebViewRenderer))]
[assembly: ExportRenderer(typeof(TimePicker), typeof(TimePickerRenderer))]
[assembly: ExportRenderer(typeof(Picker), typeof(Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer))]
[assembly: ExportRenderer(typeof(TabbedPage), typeof(Xamarin.Forms.Platform.Android.AppCompat.TabbedPageRenderer))]

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        ViewGroup ViewGroup { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;
        public ViewGroup ViewGroup => this;

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            SetElement((TElement)element);
        }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            if (element != null)
                Platform.SetRenderer(element, this);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Nothing is laid out here, whereas Xamarin.Forms' renderers measure the native control
        /// and lay it out over the renderer's bounds.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= OnElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    /// <summary>The renderer of an element for which none is registered.</summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl()
        {
            return null;
        }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                Control.FocusChange -= OnNativeFocusChanged;
                RemoveView(Control);
            }
            Control = control;
            AddView(control);
            control.FocusChange += OnNativeFocusChanged;
        }

        /// <summary>The native view's focus is the element's: Focused and Unfocused follow it.</summary>
        void OnNativeFocusChanged(object sender, FocusChangeEventArgs e)
        {
            if (Element != null)
                ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.HasFocus);
        }

        /// <summary>Focus() and Unfocus() on the element move the native view's focus.</summary>
        void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            if (Control == null)
                return;
            e.Result = true;
            if (e.Focus)
                Control.RequestFocus();
            else
                Control.ClearFocus();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
                e.OldElement.FocusChangeRequested -= OnFocusChangeRequested;
            if (e.NewElement != null)
                e.NewElement.FocusChangeRequested += OnFocusChangeRequested;
            if (Control == null && e.NewElement != null)
            {
                var control = CreateNativeControl();
                if (control != null)
                    SetNativeControl(control);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                Control.Enabled = Element.IsEnabled;
        }
    }

    /// <summary>Base of the text renderers: the native text follows the element's and, once typed, goes back to it.</summary>
    public abstract class TextRendererBase<TView, TNativeView> : ViewRenderer<TView, TNativeView> where TView : View where TNativeView : TextView
    {
        readonly BindableProperty textProperty;
        readonly BindableProperty placeholderProperty;

        protected TextRendererBase(Context context, BindableProperty textProperty, BindableProperty placeholderProperty) : base(context)
        {
            this.textProperty = textProperty;
            this.placeholderProperty = placeholderProperty;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (Control == null || e.NewElement == null)
                return;
            if (e.OldElement == null && textProperty.DefaultBindingMode == BindingMode.TwoWay)
                Control.TextChanged += (s, a) =>
                {
                    if (Element != null && (string)Element.GetValue(textProperty) != Control.Text)
                        ((IElementController)Element).SetValueFromRenderer(textProperty, Control.Text);
                };
            UpdateText();
            Control.Enabled = Element.IsEnabled;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && (e.PropertyName == textProperty.PropertyName || e.PropertyName == placeholderProperty?.PropertyName || e.PropertyName == Label.FormattedTextProperty.PropertyName))
                UpdateText();
        }

        protected virtual string ElementText => (string)Element.GetValue(textProperty) ?? string.Empty;

        void UpdateText()
        {
            if (Control.Text != ElementText)
                Control.Text = ElementText;
            if (placeholderProperty != null)
                Control.Hint = (string)Element.GetValue(placeholderProperty);
        }
    }

    public class LabelRenderer : TextRendererBase<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context, Label.TextProperty, null)
        {
        }

        protected override TextView CreateNativeControl() => new TextView(Context);

        /// <summary>
        /// Spans become plain text through ToString, so their fonts and colours are lost, whereas
        /// Xamarin.Forms' label renderer draws each span with its own style.
        /// </summary>
        protected override string ElementText => Element.FormattedText?.ToString() ?? Element.Text ?? string.Empty;
    }

    public class EntryRenderer : TextRendererBase<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context, Entry.TextProperty, Entry.PlaceholderProperty)
        {
        }

        protected override EditText CreateNativeControl() => new EditText(Context);

        /// <summary>The keyboard's Done leaves the field, then completes the entry, as Android's entry renderer does.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.OldElement == null && e.NewElement != null)
                Control.EditorAction += (s, a) =>
                {
                    Control.ClearFocus();
                    Element?.SendCompleted();
                    a.Handled = true;
                };
        }
    }

    public class EditorRenderer : TextRendererBase<Editor, EditText>
    {
        public EditorRenderer(Context context) : base(context, Editor.TextProperty, Editor.PlaceholderProperty)
        {
        }

        /// <summary>
        /// Completed is never sent here, whereas Xamarin.Forms' editor renderer sends it when the
        /// native view loses focus.
        /// </summary>
        protected override EditText CreateNativeControl() => new EditText(Context);
    }

    public class ButtonRenderer : TextRendererBase<Button, AButton>
    {
        public ButtonRenderer(Context context) : base(context, Button.TextProperty, null)
        {
        }

        protected override AButton CreateNativeControl()
        {
            var button = new AButton(Context);
            button.Click += (s, e) => ((IButtonController)Element)?.SendClicked();
            return button;
        }
    }

    public class ImageButtonRenderer : ViewRenderer<ImageButton, ImageView>
    {
        public ImageButtonRenderer(Context context) : base(context)
        {
        }

        protected override ImageView CreateNativeControl()
        {
            var image = new ImageView(Context);
            // The element's Source is never loaded into the image view, whereas Xamarin.Forms'
            // renderer shows that image.
            image.Click += (s, e) => ((IButtonController)Element)?.SendClicked();
            return image;
        }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer(Context context) : base(context)
        {
        }

        protected override SearchView CreateNativeControl() => new SearchView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
            {
                Control.SetQuery(Element.Text, false);
                // Typing in the native view never reaches the element's Text, a submitted query
                // never runs the search command, and later Placeholder changes are not followed.
                // Xamarin.Forms' search bar renderer does all three.
                Control.QueryHint = Element.Placeholder;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == SearchBar.TextProperty.PropertyName)
                Control.SetQuery(Element.Text, false);
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, AListView>
    {
        public ListViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The native list gets no adapter, so no items are shown, whereas Xamarin.Forms' renderer
        /// fills it from the element's items and cells.
        /// </summary>
        protected override AListView CreateNativeControl() => new AListView(Context);
    }

    public class WebViewRenderer : ViewRenderer<WebView, AWebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override AWebView CreateNativeControl() => new AWebView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            // Only a URL source present when the element is first set is loaded here.
            // Xamarin.Forms' renderer also loads HTML sources and follows later Source changes.
            if (Control != null && e.NewElement?.Source is UrlWebViewSource source && !string.IsNullOrEmpty(source.Url))
                Control.LoadUrl(source.Url);
        }
    }

    public class TimePickerRenderer : ViewRenderer<TimePicker, EditText>
    {
        public TimePickerRenderer(Context context) : base(context)
        {
        }

        protected override EditText CreateNativeControl()
        {
            var text = new EditText(Context) { KeyListener = null };
            text.Click += (s, e) => CreateTimePickerDialog(Element.Time.Hours, Element.Time.Minutes)?.Show();
            return text;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
                UpdateTime();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && (e.PropertyName == TimePicker.TimeProperty.PropertyName || e.PropertyName == TimePicker.FormatProperty.PropertyName))
                UpdateTime();
        }

        protected virtual global::Android.App.TimePickerDialog CreateTimePickerDialog(int hours, int minutes)
        {
            // The dialog always uses the 24-hour clock here, whereas Xamarin.Forms' renderer picks
            // it from the time format.
            return new global::Android.App.TimePickerDialog(Context, (s, e) => Element.Time = new TimeSpan(e.HourOfDay, e.Minute, 0), hours, minutes, true);
        }

        void UpdateTime()
        {
            Control.Text = DateTime.Today.Add(Element.Time).ToString(string.IsNullOrEmpty(Element.Format) ? "HH:mm" : Element.Format);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>Shows the selected item; a tap opens the list of items in a dialog.</summary>
    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override EditText CreateNativeControl()
        {
            var text = new EditText(Context) { KeyListener = null };
            // The element is focused while the list shows, as Xamarin.Forms' renderer does (Focused, Unfocused).
            EventHandler<DialogClickEventArgs> unfocus = (d, a) => ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            text.Click += (s, e) =>
            {
                ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                var builder = new global::Android.App.AlertDialog.Builder(Context).SetTitle(Element.Title);
                builder.SetItems(Element.Items.ToArray(), (d, a) => { Element.SelectedIndex = a.Which; unfocus(d, a); });
                builder.SetNegativeButton("Cancel", unfocus);
                builder.Show();
            };
            return text;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
                UpdatePicker();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && (e.PropertyName == Picker.SelectedIndexProperty.PropertyName || e.PropertyName == Picker.TitleProperty.PropertyName || e.PropertyName == Picker.ItemsSourceProperty.PropertyName))
                UpdatePicker();
        }

        void UpdatePicker()
        {
            Control.Hint = Element.Title;
            var index = Element.SelectedIndex;
            Control.Text = index >= 0 && index < Element.Items.Count ? Element.Items[index] : null;
        }
    }

    /// <summary>A pager and a tab strip, one tab per child page; each page's icon goes to SetTabIconImageSource.</summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        TabLayout tabs;

        public TabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || tabs != null)
                return;
            // The pager gets no adapter and no page is rendered into it, and selecting a tab never
            // changes CurrentPage. Xamarin.Forms' renderer shows each child page in the pager and
            // keeps the selection in step.
            AddView(new AndroidX.ViewPager.Widget.ViewPager(Context));
            tabs = new TabLayout(Context);
            AddView(tabs);
            foreach (var page in e.NewElement.Children)
            {
                var tab = tabs.NewTab().SetText(page.Title);
                tabs.AddTab(tab);
                if (page.IconImageSource != null && !page.IconImageSource.IsEmpty)
                    SetTabIconImageSource(tab, new Drawable());
            }
        }

        protected virtual void SetTabIconImageSource(TabLayout.Tab tab, Drawable icon)
        {
            tab.SetIcon(icon);
        }
    }
}

// Stand-in for Mono.Android's views and widgets (Android.Views, Android.Widget, Android.Text,
// Android.Graphics, Android.Webkit, Android.Resource): plain objects that keep what is set on them
// and raise their events when the host touches or types into them. One view of the window has the
// focus at a time: a view taking it takes it from the one that had it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;

namespace Android
{
    public static class Resource
    {
        /// <summary>Android framework attribute ids (android.R.attr).</summary>
        public static class Attribute
        {
            public const int StateFocused = 16842908;
            public const int StateEnabled = 16842910;
            public const int StateChecked = 16842912;
            public const int StateSelected = 16842913;
            public const int StatePressed = 16842919;
            public const int StateHovered = 16843623;
        }
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        Scroll = 8
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, RawX = x, RawY = y };
        }
    }

    public class View : Java.Lang.Object
    {
        static View focusedView;
        bool focused;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Resources Resources => Context?.Resources ?? Resources.System;
        public int Id { get; set; }
        public Drawable Background { get; set; }
        public ColorStateList BackgroundTintList { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewStates Visibility { get; set; }
        public ViewGroup Parent { get; internal set; }
        public int MinimumHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool IsFocused => focused;
        public bool HasOnClickListeners => Click != null;
        public bool LongClickable => LongClick != null;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); }
        public void SetBackgroundDrawable(Drawable drawable) { Background = drawable; }
        public void SetMinimumHeight(int minHeight) { MinimumHeight = minHeight; }

        /// <summary>
        /// Calls OnVisibilityChanged? No: setting Visibility here never calls it, whereas Android's
        /// setVisibility reaches OnVisibilityChanged on the view.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public View FindViewById(int id)
        {
            return Find(id, null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Find(id, typeof(T));
        }

        internal virtual View Find(int id, Type wanted)
        {
            return Id == id ? this : null;
        }

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        /// <summary>
        /// With no Touch handler this returns false and nothing else runs, whereas Android then
        /// passes the event to OnTouchEvent, which consumes it for a clickable view.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch == null)
                return false;
            var args = new TouchEventArgs(true, e);
            Touch(this, args);
            return args.Handled;
        }

        /// <summary>
        /// Always returns true and takes the focus even when the view is disabled or not visible,
        /// whereas Android returns false when the view cannot take focus.
        /// </summary>
        public bool RequestFocus()
        {
            if (!focused)
            {
                focusedView?.ClearFocus();
                focusedView = this;
                focused = true;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            }
            return true;
        }

        public void ClearFocus()
        {
            if (focused)
            {
                focused = false;
                if (focusedView == this)
                    focusedView = null;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
            }
        }

        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility)
        {
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        /// <summary>
        /// A child that already has a parent is moved here, whereas Android's AddView throws
        /// IllegalStateException for such a child.
        /// </summary>
        public void AddView(View child)
        {
            child.Parent?.RemoveView(child);
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            if (children.Remove(child))
                child.Parent = null;
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        internal override View Find(int id, Type wanted)
        {
            var found = base.Find(id, wanted);
            foreach (var child in children)
            {
                if (found != null)
                    break;
                found = child.Find(id, wanted);
            }
            return found;
        }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    /// <summary>
    /// Builds the views of a layout resource. A layout the app's resource table registers in
    /// Layouts is built by it; any other gives a group whose views are made on first lookup.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        public static readonly ConcurrentDictionary<int, Func<Context, View>> Layouts = new ConcurrentDictionary<int, Func<Context, View>>();

        readonly Context context;

        public LayoutInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// With a non-null root this returns the inflated view, whereas Android's Inflate(resource,
        /// root) attaches the view and returns root itself.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            var view = Layouts.TryGetValue(resource, out var build) ? build(context) : new InflatedLayout(context);
            root?.AddView(view);
            return view;
        }

        class InflatedLayout : ViewGroup
        {
            public InflatedLayout(Context context) : base(context)
            {
            }

            /// <summary>
            /// An id with no view makes a new view of the wanted type, or a plain View, and keeps
            /// it for later lookups, whereas Android's FindViewById returns null for an id the
            /// layout lacks.
            /// </summary>
            internal override View Find(int id, Type wanted)
            {
                var found = base.Find(id, wanted);
                if (found == null && id != 0)
                {
                    found = (View)Activator.CreateInstance(wanted ?? typeof(View), Context);
                    found.Id = id;
                    AddView(found);
                }
                return found;
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Done = 6
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => text;
            // Setting the same text again raises no TextChanged here; Android's setText notifies
            // its watchers on every call.
            set
            {
                var old = text;
                text = value ?? string.Empty;
                if (old != text)
                    TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, text.Length));
            }
        }

        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public Typeface Typeface { get; set; }
        public float TextSize { get; set; } = 14f;
        public Color TextColor { get; private set; }
        public ColorStateList TextColors { get; private set; }
        public Color HintTextColor { get; private set; }
        public IKeyListener KeyListener { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public IInputFilter[] Filters { get; private set; } = new IInputFilter[0];

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string text, BufferType type) { Text = text; }
        public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
        public void SetTextColor(Color color) { TextColor = color; }
        public void SetTextColor(ColorStateList colors) { TextColors = colors; }
        public void SetHintTextColor(Color color) { HintTextColor = color; }
        public void SetRawInputType(InputTypes type) { InputType = type; }
        public void SetFilters(IInputFilter[] filters) { Filters = filters ?? new IInputFilter[0]; }

        /// <summary>Adds text at the end, through the input filters, as a keyboard's commit does.</summary>
        public void Append(string chunk)
        {
            Java.Lang.ICharSequence source = new Java.Lang.String(chunk);
            foreach (var filter in Filters)
            {
                var dest = new SpannedString(Text);
                var filtered = filter.FilterFormatted(source, 0, source.Length(), dest, Text.Length, Text.Length);
                if (filtered != null)
                    source = filtered;
            }
            Text = Text + source;
        }

        /// <summary>The keyboard's action key (Done, Next…) pressed on this field.</summary>
        public void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode));
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId)
            {
                Handled = handled;
                ActionId = actionId;
            }

            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }

        class SpannedString : Java.Lang.String, ISpanned
        {
            public SpannedString(string value) : base(value)
            {
            }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            KeyListener = TextKeyListener.Instance;
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }
        public Color ColorFilter { get; private set; }

        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; }
        /// <summary>
        /// The mode argument is dropped; only the color is kept.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { ColorFilter = color; }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context) : base(context)
        {
        }

        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Value is kept as set, whereas Android's NumberPicker brings it into MinValue..MaxValue,
        /// or wraps it when the wheel wraps.
        /// </summary>
        public int Value { get; set; }
        public string[] DisplayedValues { get; private set; }

        public void SetDisplayedValues(string[] displayedValues) { DisplayedValues = displayedValues; }
    }

    public class DatePicker : LinearLayout
    {
        public DatePicker(Context context) : base(context)
        {
        }

        public DateTime DateTime { get; set; } = DateTime.Today;

        /// <summary>The month counts from 0, as on Android.</summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DateTime = new DateTime(year, month + 1, dayOfMonth);
        }
    }

    /// <summary>A search field: its magnifier icon and its underline plate are child views.</summary>
    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context)
        {
            AddView(new ImageView(context) { Id = Resources.GetIdentifier("android:id/search_mag_icon", null, null) });
            AddView(new LinearLayout(context) { Id = Resources.GetIdentifier("android:id/search_plate", null, null) });
        }

        public string Query { get; set; } = string.Empty;
        public string QueryHint { get; set; }
        public InputTypes InputType { get; private set; }

        public void SetInputType(InputTypes type) { InputType = type; }
        /// <summary>
        /// The submit argument is ignored here, whereas Android with submit true hands the query to
        /// the query listener as a submission.
        /// </summary>
        public void SetQuery(string query, bool submit) { Query = query ?? string.Empty; }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }
    }
}

namespace Android.Text
{
    public interface IInputFilter
    {
        Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        TextFlagAutoComplete = 65536,
        TextFlagMultiLine = 131072
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    /// <summary>Keeps the text within a length: what would go past it is cut.</summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int max;

        public InputFilterLengthFilter(int max)
        {
            this.max = max;
        }

        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
                return new Java.Lang.String(string.Empty);
            if (keep >= end - start)
                return null;
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener
    {
    }

    public class TextKeyListener : Java.Lang.Object, IKeyListener
    {
        public static readonly TextKeyListener Instance = new TextKeyListener();
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        public bool Sign { get; private set; }
        public bool Decimal { get; private set; }

        public static DigitsKeyListener GetInstance(bool sign, bool @decimal)
        {
            return new DigitsKeyListener { Sign = sign, Decimal = @decimal };
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Gray => new Color(unchecked((int)0xFF808080));

        public static implicit operator int(Color color)
        {
            return color.argb;
        }

        public int ToArgb()
        {
            return argb;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Clear,
            Src,
            Dst,
            SrcOver,
            SrcIn,
            Multiply
        }
    }

    public class Typeface : Java.Lang.Object
    {
        /// <summary>No font is packaged in this device's assets.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            mgr.Open(path);
            return new Typeface();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public ColorStateList TintList { get; set; }

        /// <summary>Resources.GetDrawable builds a new drawable each time here, so none shares its state.</summary>
        public Drawable Mutate() => this;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public int StrokeWidth { get; private set; }
        public ColorStateList StrokeColor { get; private set; }

        public void SetStroke(int width, ColorStateList colorStateList)
        {
            StrokeWidth = width;
            StrokeColor = colorStateList;
        }
    }
}

namespace Android.Webkit
{
    using Android.Views;

    public class WebSettings : Java.Lang.Object
    {
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 13) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Mobile";
        public bool JavaScriptEnabled { get; set; }
    }

    /// <summary>A web view with no engine to draw pages: it tells its client of each load.</summary>
    public class WebView : ViewGroup
    {
        WebViewClient client = new WebViewClient();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Both callbacks run on this thread before LoadUrl returns, and ShouldInterceptRequest is
        /// never called, whereas Android loads asynchronously and reports each stage later on the
        /// UI thread.
        /// </summary>
        public void LoadUrl(string url)
        {
            Url = url;
            client.OnPageStarted(this, url, null);
            client.OnPageFinished(this, url);
        }

        public void ClearCache(bool includeDiskFiles)
        {
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
        {
            return null;
        }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
        string Method { get; }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
    }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>The web views' cookie jar, by host.</summary>
    public class CookieManager : Java.Lang.Object
    {
        readonly ConcurrentDictionary<string, List<string>> cookies = new ConcurrentDictionary<string, List<string>>();
        bool accept = true;

        public static CookieManager Instance { get; } = new CookieManager();

        public bool AcceptCookie() { return accept; }
        public void SetAcceptCookie(bool accept) { this.accept = accept; }
        public void SetAcceptThirdPartyCookies(WebView webview, bool accept) { }

        /// <summary>
        /// Each value is appended to its host's list as given, so setting a cookie of the same name
        /// again keeps both, whereas Android replaces a cookie of the same name, domain and path.
        /// </summary>
        public void SetCookie(string url, string value)
        {
            if (accept)
                cookies.GetOrAdd(new System.Uri(url).Host, h => new List<string>()).Add(value);
        }

        /// <summary>
        /// Matches only by exact host, with no domain or path rules, and returns the stored strings
        /// joined with "; ", whereas Android applies the cookie's domain and path.
        /// </summary>
        public string GetCookie(string url)
        {
            if (!System.Uri.TryCreate(url, UriKind.Absolute, out var uri) || !cookies.TryGetValue(uri.Host, out var list) || list.Count == 0)
                return null;
            return string.Join("; ", list);
        }

        /// <summary>
        /// The callback is never called here, whereas Android reports the result to it.
        /// </summary>
        public void RemoveAllCookies(IValueCallback callback)
        {
            cookies.Clear();
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf", ["txt"] = "text/plain", ["html"] = "text/html", ["htm"] = "text/html",
            ["xml"] = "text/xml", ["csv"] = "text/csv", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg",
            ["png"] = "image/png", ["gif"] = "image/gif", ["bmp"] = "image/bmp", ["mp4"] = "video/mp4",
            ["mp3"] = "audio/mpeg", ["zip"] = "application/zip", ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["eml"] = "message/rfc822"
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;
            var path = url.Split('?', '#')[0];
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            return dot >= 0 ? name.Substring(dot + 1) : string.Empty;
        }

        public string GetMimeTypeFromExtension(string extension)
        {
            return extension != null && types.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : null;
        }
    }
}

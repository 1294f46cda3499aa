// What the device shows and how its user acts on it. After each command the current page is
// printed: its title, then each visible element numbered (labels, buttons, entries, pickers,
// switches, list items, toolbar items, tappable views), then any open dialog. Commands:
//   tap N|text    touch element N (or the first whose text matches)
//   hold N|text   touch element N and hold (a long press)
//   swipe left|right N|text   swipe element N's row that way: its swipe items show, to tap
//   type N text   type text into element N, then the keyboard's Done (no text clears it; into
//                 the open dialog's field if N is left out)
//   back          the back button
//   choose text   press the open dialog's button (or item) with that text
//   scan CODE     the camera scanner reads CODE
//   link URL      the running app is handed a link (a new VIEW intent)
//   nfc ID        an NFC tag with that id (hexadecimal) comes to the reader
//   sign N|text   a finger draws a stroke on the signature pad N
//   quit          stop the app
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.OS;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AActivity = Android.App.Activity;
using ADialog = Android.App.Dialog;
using AView = Android.Views.View;

namespace AndroidHost
{
    public class Screen
    {
        /// <summary>One numbered line of the screen and what touching or typing into it does.</summary>
        class Item
        {
            public string Kind;
            public string Text;
            public Element Element;
            public Action Tap;
        }

        /// <summary>An alert, action sheet or prompt of Xamarin.Forms, or an Android dialog.</summary>
        class Popup
        {
            public string Title;
            public string Message;
            public List<string> Buttons = new List<string>();
            public Func<string, bool> Choose;
            public Action Cancel;
            public Func<string> Input;
            public Action<string> SetInput;
            public ADialog Native;
        }

        readonly Type activityType;
        readonly object gate = new object();
        readonly List<Popup> popups = new List<Popup>();
        readonly List<string> toasts = new List<string>();
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        AActivity activity;
        SwipeView swiped;
        SwipeItems revealed;
        List<Item> items = new List<Item>();
        List<Page> appeared = new List<Page>();
        TextWriter output;
        string shown;
        volatile bool printed;
        volatile bool commanding;
        volatile bool finished;

        /// <summary>The link the app is started with (the data of its VIEW intent), or null.</summary>
        public string Link { get; set; }

        public Screen(Type activityType)
        {
            this.activityType = activityType;
        }

        public int Run(TextReader input, TextWriter output)
        {
            this.output = output;
            var ready = new ManualResetEventSlim();
            var main = new Thread(() =>
            {
                Looper.PrepareMainLooper();
                ready.Set();
                Looper.Loop();
            }) { Name = "main" };
            Looper.UnhandledException += e =>
            {
                Console.Error.WriteLine("FATAL EXCEPTION: main");
                Console.Error.WriteLine(e);
                Environment.Exit(1);
            };
            main.Start();
            ready.Wait();

            OnMain(Start);
            Settle();
            OnMain(() => Show(true, false));
            var watcher = new Timer(_ => { if (!commanding && Looper.MainLooper.IsIdle) Looper.MainLooper.Post(() => Show(false, true)); }, null, 300, 300);

            string line;
            while (!finished && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (line == "quit")
                    break;
                string reply = null;
                printed = false;
                commanding = true;
                OnMain(() => reply = Execute(line));
                if (reply != null)
                    lock (gate) output.WriteLine("> " + reply);
                Settle();
                OnMain(() => Show(!printed, false));
                commanding = false;
            }
            watcher.Dispose();
            if (!finished)
                OnMain(() => activity.Finish());
            OnMain(() => { });
            Looper.MainLooper.Quit();
            main.Join(2000);
            return 0;
        }

        void Start()
        {
            // Application.Context is assigned by hand here, before any activity exists; in
            // Xamarin.Android that property is read-only and the runtime supplies it.
            Android.App.Application.Context = new Android.App.Application();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => Open(new Popup
            {
                Title = a.Title,
                Message = a.Message,
                Buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList(),
                Choose = b => { a.SetResult(b == a.Accept); return true; },
                Cancel = () => a.SetResult(false)
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) => Open(new Popup
            {
                Title = a.Title,
                Buttons = (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).Where(b => b != null).ToList(),
                Choose = b => { a.SetResult(b); return true; },
                Cancel = () => a.SetResult(a.Cancel)
            }));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) =>
            {
                var value = a.InitialValue ?? string.Empty;
                Open(new Popup
                {
                    Title = a.Title,
                    Message = a.Message,
                    Buttons = new List<string> { a.Accept, a.Cancel },
                    Choose = b => { a.SetResult(b == a.Accept ? value : null); return true; },
                    Cancel = () => a.SetResult(null),
                    Input = () => value,
                    SetInput = text => value = a.MaxLength >= 0 && text.Length > a.MaxLength ? text.Substring(0, a.MaxLength) : text
                });
            });
            // Toasts (UIKit's and Acr.UserDialogs') are shown under the next screen printed.
            MessagingCenter.Subscribe<object, string>(this, "evrenix.Toast", (sender, message) =>
            {
                lock (gate) toasts.Add(message);
            });
            ADialog.Changed += (s, e) =>
            {
                var dialog = (ADialog)s;
                lock (gate)
                {
                    popups.RemoveAll(p => p.Native == dialog);
                    if (dialog.IsShowing)
                        popups.Add(NativePopup(dialog));
                }
            };
            AActivity.Finished += (s, e) =>
            {
                var finishing = (AActivity)s;
                finishing.PerformPause();
                finishing.PerformStop();
                finishing.PerformDestroy();
                finished = true;
                lock (gate) output.WriteLine("(the app has finished)");
            };

            activity = (AActivity)Activator.CreateInstance(activityType);
            if (Link != null)
                activity.Intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(Link));
            // The activity is created and driven through create, start and resume directly, with
            // no saved state, and nothing in this code ever recreates it.
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
        }

        static Popup NativePopup(ADialog dialog)
        {
            var popup = new Popup
            {
                Native = dialog,
                Title = dialog.Title,
                Message = dialog.Message,
                Buttons = dialog.Buttons.Values.Select(b => b.Text).ToList(),
                Choose = dialog.Press,
                Cancel = dialog.Cancel
            };
            if (dialog is Android.App.DatePickerDialog date)
            {
                popup.Input = () => date.DatePicker.DateTime.ToString("yyyy-MM-dd");
                popup.SetInput = text => date.DatePicker.DateTime = DateTime.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (dialog is Android.App.TimePickerDialog time)
            {
                popup.Input = () => time.Hour.ToString("00") + ":" + time.Minute.ToString("00");
                popup.SetInput = text =>
                {
                    var value = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                    time.Hour = value.Hours;
                    time.Minute = value.Minutes;
                };
            }
            else if (NumberPickers(dialog.View) is var pickers && pickers.Count > 0)
            {
                // A dialog of number pickers (a duration): "2:30" sets each in turn to the value it shows.
                popup.Input = () => string.Join(":", pickers.Select(p => p.DisplayedValues?.ElementAtOrDefault(p.Value - p.MinValue) ?? p.Value.ToString()));
                popup.SetInput = text =>
                {
                    var parts = text.Split(':');
                    for (int i = 0; i < pickers.Count && i < parts.Length; i++)
                    {
                        var picker = pickers[i];
                        var part = parts[i].Trim();
                        int value = picker.DisplayedValues == null ? (int.TryParse(part, out var n) ? n : -1)
                            : picker.MinValue + Array.FindIndex(picker.DisplayedValues, d => d == part || (int.TryParse(d, out var a) && int.TryParse(part, out var b) && a == b));
                        // A value the picker doesn't show is not taken, as on Android.
                        if (value >= picker.MinValue && value <= picker.MaxValue)
                            picker.Value = value;
                    }
                };
            }
            return popup;
        }

        static List<Android.Widget.NumberPicker> NumberPickers(AView view)
        {
            var found = new List<Android.Widget.NumberPicker>();
            if (view is Android.Widget.NumberPicker picker)
                found.Add(picker);
            else if (view is Android.Views.ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    found.AddRange(NumberPickers(group.GetChildAt(i)));
            return found;
        }

        void Open(Popup popup)
        {
            lock (gate) popups.Add(popup);
        }

        Popup Top
        {
            get { lock (gate) return popups.LastOrDefault(); }
        }

        /// <summary>Runs an action on the main thread and waits for it.</summary>
        void OnMain(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try { action(); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
        }

        /// <summary>Waits until the main thread has had nothing to do for a while (at most 5 s).</summary>
        static void Settle()
        {
            var looper = Looper.MainLooper;
            var until = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < until)
            {
                var before = looper.Processed;
                Thread.Sleep(200);
                if (looper.IsIdle && looper.Processed == before)
                    return;
            }
        }

        string Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            var top = Top;
            switch (parts[0])
            {
                case "tap":
                    var item = Find(argument);
                    if (item == null)
                        return "no element " + argument;
                    // Every touch goes through the activity first, as on Android.
                    activity.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Down, 0, 0, 0));
                    activity.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Up, 0, 0, 0));
                    if (item.Tap == null)
                        return "nothing happens";
                    item.Tap();
                    return null;
                case "hold":
                    var held = Find(argument);
                    if (held == null)
                        return "no element " + argument;
                    var hold = Row(held) is Element row ? HoldWithin(row) : HoldThrough(held.Element);
                    if (hold == null)
                        return "nothing happens";
                    activity.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Down, 0, 0, 0));
                    hold();
                    activity.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Up, 0, 0, 0));
                    return null;
                case "swipe":
                    return Swipe(argument);
                case "nfc":
                    MessagingCenter.Send<object, string>(this, "AndroidHost.Nfc", argument);
                    return null;
                case "sign":
                    // A finger's stroke across the pad, added to its strokes as the pad records one.
                    if (!(Find(argument)?.Element is SignaturePad.Forms.SignaturePadView pad))
                        return "no signature pad " + argument;
                    double w = pad.Width > 0 ? pad.Width : 300, h = pad.Height > 0 ? pad.Height : 100;
                    // The stroke is always the same five points scaled to the pad's size, or to
                    // 300 by 100 before the pad has been laid out, unlike a real pad, which
                    // records the points the finger passes through.
                    pad.Strokes = pad.Strokes.Append(new[] { new Point(w * 0.1, h * 0.6), new Point(w * 0.3, h * 0.3), new Point(w * 0.5, h * 0.7), new Point(w * 0.7, h * 0.3), new Point(w * 0.9, h * 0.5) }).ToList();
                    return null;
                case "type":
                    return Type(argument, top);
                case "back":
                    if (top != null)
                    {
                        lock (gate) popups.Remove(top);
                        top.Cancel();
                    }
                    // An open flyout's drawer closes first, as Android's flyout renderer does.
                    else if (CurrentPage(out var shownChain) != null && shownChain.OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented) is FlyoutPage open)
                        open.IsPresented = false;
                    else
                        activity.OnBackPressed();
                    return null;
                case "choose":
                    if (top == null)
                        return "no dialog is open";
                    var button = top.Buttons.FirstOrDefault(b => string.Equals(b, argument, StringComparison.OrdinalIgnoreCase))
                        ?? top.Buttons.FirstOrDefault(b => b.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0);
                    if (button == null)
                        return "no button " + argument;
                    lock (gate) popups.Remove(top);
                    top.Choose(button);
                    return null;
                case "scan":
                    MessagingCenter.Send<object, string>(this, "AndroidHost.Scan", argument);
                    return null;
                case "link":
                    // As Android does for a singleTop activity on top: paused, handed the intent, resumed.
                    activity.PerformPause();
                    activity.PerformNewIntent(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(argument)));
                    activity.PerformResume();
                    return null;
                default:
                    return "commands: tap N|text, hold N|text, swipe left|right N|text, type N text, back, choose text, scan CODE, nfc ID, sign N|text, link URL, quit";
            }
        }

        Item Find(string argument)
        {
            if (int.TryParse(argument, out var number))
                return number >= 1 && number <= items.Count ? items[number - 1] : null;
            return items.FirstOrDefault(i => string.Equals(i.Text, argument, StringComparison.OrdinalIgnoreCase))
                ?? items.FirstOrDefault(i => i.Text != null && i.Text.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        string Type(string argument, Popup top)
        {
            var parts = argument.Split(new[] { ' ' }, 2);
            if (top?.SetInput != null)
            {
                top.SetInput(int.TryParse(parts[0], out _) && parts.Length > 1 ? parts[1] : argument);
                return null;
            }
            var item = Find(parts[0]);
            if (item == null || parts[0].Length == 0)
                return "usage: type N text";
            var text = parts.Length > 1 ? parts[1] : string.Empty;
            var element = item.Element;
            // A finger can't change what a label or a button says.
            if (element is Label || element is Button)
                return "element " + parts[0] + " takes no text";
            var control = Control(element);
            if (control is Android.Widget.EditText edit)
            {
                // Typed as a keyboard does: one character at a time, through the field's filters.
                if (edit.KeyListener == null)
                    return "this field can't be typed into";
                edit.RequestFocus();
                edit.Text = string.Empty;
                foreach (var c in text)
                    edit.Append(c.ToString());
            }
            else
            {
                switch (element)
                {
                    case DatePicker date:
                        date.Date = DateTime.Parse(text, CultureInfo.InvariantCulture);
                        return null;
                    case TimePicker time:
                        time.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                        return null;
                }
                var property = element.GetType().GetProperty("Text");
                if (property == null || !property.CanWrite || property.PropertyType != typeof(string))
                    return "element " + parts[0] + " takes no text";
                property.SetValue(element, text);
            }
            // The keyboard's Done: the entry renderer leaves the field and completes it.
            if (element is Entry entry)
            {
                if (control is Android.Widget.EditText done)
                    done.OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
                else
                    entry.SendCompleted();
            }
            else if (element is SearchBar search)
                search.OnSearchButtonPressed();
            return null;
        }

        // ---- What the screen shows ----

        /// <summary>Prints the screen: always when forced, else when it changed (only in title or dialog if bySignature).</summary>
        void Show(bool force, bool bySignature)
        {
            var page = CurrentPage(out var chain);
            var list = new List<Item>();
            var text = new System.Text.StringBuilder();
            if (page != null)
            {
                // Pages no longer shown disappear and the shown ones appear, as Android's platform tells them.
                foreach (var p in appeared.Except(chain).Reverse())
                    p.SendDisappearing();
                foreach (var p in chain)
                {
                    Render(p);
                    p.SendAppearing();
                }
                // What the pages just shown change on appearing is printed again once done.
                if (chain.Except(appeared).Any())
                    Looper.MainLooper.Post(() => Show(false, false));
                appeared = chain;
                text.AppendLine("== " + (string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ") + "(" + page.GetType().Name + ")" + (page.IsBusy ? " [busy]" : "") + " ==");
                foreach (var p in chain.OfType<TabbedPage>())
                    foreach (var child in p.Children)
                        list.Add(new Item { Kind = child == p.CurrentPage ? "tab*" : "tab", Text = child.Title, Element = child, Tap = () => p.CurrentPage = child });
                // A flyout's menu opens from the drawer toggle in the action bar, as on Android.
                foreach (var p in chain.OfType<FlyoutPage>().Where(f => !f.IsPresented && f.IsGestureEnabled))
                    list.Add(new Item { Kind = "menu", Text = p.Flyout.Title, Element = p.Flyout, Tap = () => p.IsPresented = true });
                foreach (var p in chain)
                    foreach (var toolbarItem in p.ToolbarItems)
                        list.Add(new Item { Kind = "toolbar", Text = toolbarItem.Text ?? (toolbarItem.IconImageSource as FileImageSource)?.File, Element = toolbarItem, Tap = () => ((IMenuItemController)toolbarItem).Activate() });
                Walk(page, list, false);
            }
            else
                text.AppendLine("== (no page) ==");
            for (int i = 0; i < list.Count; i++)
                text.AppendLine((i + 1).ToString().PadLeft(3) + ". " + list[i].Kind + ": " + list[i].Text);
            var top = Top;
            if (top != null)
            {
                text.AppendLine("!! " + top.Title);
                if (!string.IsNullOrEmpty(top.Message))
                    text.AppendLine("   " + top.Message);
                if (top.Input != null)
                    text.AppendLine("   input: " + top.Input());
                text.AppendLine("   choose: " + string.Join(" ", top.Buttons.Select(b => "[" + b + "]")));
            }
            lock (gate)
            {
                foreach (var toast in toasts)
                    text.AppendLine("~~ " + toast);
                force |= toasts.Count > 0;
                toasts.Clear();
                var screen = text.ToString();
                if (!force && screen == shown)
                    return;
                // A page that changes by itself (navigation, a dialog) is printed again; its numbers then apply.
                if (!force && bySignature && shown != null && Signature(screen) == Signature(shown))
                    return;
                shown = screen;
                printed = true;
                items = list;
                output.Write(screen);
                if (screen.Contains("\n~~ "))
                    shown = screen.Substring(0, screen.IndexOf("\n~~ ") + 1);
                output.Flush();
            }
        }

        static string Signature(string screen)
        {
            var lines = screen.Split('\n');
            return lines[0] + "|" + string.Join("|", lines.Where(l => l.StartsWith("!!")));
        }

        Page CurrentPage(out List<Page> chain)
        {
            chain = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
            while (true)
            {
                chain.Add(page);
                Page next;
                switch (page)
                {
                    case NavigationPage navigation:
                        next = navigation.CurrentPage;
                        break;
                    case TabbedPage tabbed:
                        next = tabbed.CurrentPage;
                        break;
                    case FlyoutPage flyout:
                        next = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                        break;
                    case CarouselPage carousel:
                        next = carousel.CurrentPage;
                        break;
                    default:
                        next = null;
                        break;
                }
                if (next == null)
                    return page;
                page = next;
            }
        }

        /// <summary>The element's renderer, created as Android does when it first shows.</summary>
        IVisualElementRenderer Render(VisualElement element)
        {
            return Platform.GetRenderer(element) ?? Platform.CreateRendererWithContext(element, activity);
        }

        static AView Control(Element element)
        {
            var renderer = element is VisualElement visual ? Platform.GetRenderer(visual) : null;
            return renderer?.GetType().GetProperty("Control")?.GetValue(renderer) as AView;
        }

        /// <summary>Touches the element's native view, as a finger does: down, up, then click.</summary>
        static bool TouchNative(Element element)
        {
            var renderer = element is VisualElement visual ? Platform.GetRenderer(visual) : null;
            foreach (var view in new[] { Control(element), renderer?.View })
            {
                if (view != null && view.HasOnClickListeners && view.Enabled)
                {
                    view.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Down, 0, 0, 0));
                    view.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Up, 0, 0, 0));
                    view.PerformClick();
                    return true;
                }
            }
            return false;
        }

        /// <summary>What a touch on the element does, or null when it takes none (the touch then goes to its parent).</summary>
        static Action TapOf(Element element)
        {
            if (element is VisualElement visual && !visual.IsEnabled)
                return null;
            var renderer = element is VisualElement v ? Platform.GetRenderer(v) : null;
            var control = Control(element);
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            // A native click listener and a tap gesture on the same view both run, as on Android.
            if ((control != null && control.HasOnClickListeners) || (renderer?.View != null && renderer.View.HasOnClickListeners))
                return () =>
                {
                    TouchNative(element);
                    tap?.SendTapped((View)element);
                };
            switch (element)
            {
                case Button button:
                    return () => button.SendClicked();
                case ImageButton imageButton:
                    return () => ((IButtonController)imageButton).SendClicked();
                case Switch toggle:
                    return () => toggle.IsToggled = !toggle.IsToggled;
                case CheckBox check:
                    return () => check.IsChecked = !check.IsChecked;
                case RadioButton radio:
                    return () => radio.IsChecked = true;
                case Entry _:
                case Editor _:
                case SearchBar _:
                    return () => ((VisualElement)element).Focus();
            }
            if (tap != null)
                return () => tap.SendTapped((View)element);
            return null;
        }

        /// <summary>
        /// What a long press on the element does: its native view's long-click listener (as 001's
        /// renderers register it), else TouchEffect's LongPressCommand; null when it takes none.
        /// </summary>
        static Action HoldOf(Element element)
        {
            if (element is VisualElement visual && !visual.IsEnabled)
                return null;
            var renderer = element is VisualElement v ? Platform.GetRenderer(v) : null;
            foreach (var view in new[] { Control(element), renderer?.View })
                if (view != null && view.LongClickable && view.Enabled)
                    return () =>
                    {
                        view.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Down, 0, 0, 0));
                        // The long click is performed at once between the down and the up event,
                        // with no wait for Android's long-press timeout.
                        view.PerformLongClick();
                        view.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Up, 0, 0, 0));
                    };
            if (TouchEffect.GetLongPressCommand(element) is System.Windows.Input.ICommand command)
                return () =>
                {
                    var parameter = TouchEffect.GetLongPressCommandParameter(element) ?? TouchEffect.GetCommandParameter(element);
                    if (command.CanExecute(parameter))
                        command.Execute(parameter);
                };
            return null;
        }

        /// <summary>The view of a list row (or group header) line, whose own views take its touches.</summary>
        static Element Row(Item item)
        {
            if (item.Element is ViewCell cell)
                return cell.View;
            return item.Kind == "item" ? item.Element : null;
        }

        /// <summary>The long press goes to the element or its nearest parent that takes one.</summary>
        static Action HoldThrough(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                var hold = HoldOf(e);
                if (hold != null)
                    return hold;
            }
            return null;
        }

        /// <summary>On a list row, the long press goes to the first of its views that takes one.</summary>
        static Action HoldWithin(Element element)
        {
            return HoldOf(element) ?? ((IElementController)element).LogicalChildren.Select(HoldWithin).FirstOrDefault(h => h != null);
        }

        /// <summary>
        /// Swipes the row of element N: "left" (the finger moving left) reveals the SwipeView's
        /// right items, "right" its left items. Revealed items are listed under the row; in
        /// Execute mode the first visible one runs at once.
        /// </summary>
        string Swipe(string argument)
        {
            var parts = argument.Split(new[] { ' ' }, 2);
            var item = parts.Length > 1 && (parts[0] == "left" || parts[0] == "right") ? Find(parts[1]) : null;
            if (item == null)
                return "usage: swipe left|right N|text";
            var swipeView = Row(item) is Element row ? Within<SwipeView>(row) : item.Element;
            while (swipeView != null && !(swipeView is SwipeView))
                swipeView = swipeView.Parent;
            if (swipeView == null || !((SwipeView)swipeView).IsEnabled)
                return "nothing happens";
            var view = (SwipeView)swipeView;
            var items = parts[0] == "left" ? view.RightItems : view.LeftItems;
            if (items == null || !items.Any(i => i.IsVisible))
                return "nothing happens";
            CloseSwipe();
            swiped = view;
            revealed = items;
            ((ISwipeViewController)view).IsOpen = true;
            if (items.Mode == SwipeMode.Execute)
                Invoke(items.First(i => i.IsVisible));
            return null;
        }

        static T Within<T>(Element element) where T : Element
        {
            return element as T ?? ((IElementController)element).LogicalChildren.Select(Within<T>).FirstOrDefault(e => e != null);
        }

        void Invoke(ISwipeItem swipeItem)
        {
            if (revealed?.SwipeBehaviorOnInvoked != SwipeBehaviorOnInvoked.RemainOpen)
                CloseSwipe();
            swipeItem.OnInvoked();
        }

        void CloseSwipe()
        {
            if (swiped != null)
                ((ISwipeViewController)swiped).IsOpen = false;
            swiped = null;
            revealed = null;
        }

        /// <summary>A swipe item's text, else its icon's file.</summary>
        static string SwipeText(ISwipeItem swipeItem)
        {
            if (swipeItem is SwipeItem menuItem)
                return menuItem.Text ?? (menuItem.IconImageSource as FileImageSource)?.File;
            var texts = Texts((Element)swipeItem);
            return texts.Length > 0 ? texts : ImageFile((Element)swipeItem);
        }

        static string ImageFile(Element element)
        {
            if (element is Image image)
                return (image.Source as FileImageSource)?.File;
            return ((IElementController)element).LogicalChildren.Select(ImageFile).FirstOrDefault(f => f != null);
        }

        /// <summary>The touch on an element that takes none goes to the nearest parent that does.</summary>
        static Action TapThrough(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                var tap = TapOf(e);
                if (tap != null)
                    return tap;
            }
            return null;
        }

        void Walk(Element element, List<Item> list, bool inItem)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                    return;
                Render(visual);
            }
            var control = Control(element) as Android.Widget.TextView;
            string Shown(string formsText) => control != null ? (control.Text.Length > 0 ? control.Text : "[" + control.Hint + "]") : formsText;
            void Add(string kind, string text) => list.Add(new Item { Kind = kind, Text = text, Element = element, Tap = TapThrough(element) });

            switch (element)
            {
                case Label label:
                    var labelText = Shown(label.FormattedText?.ToString() ?? label.Text);
                    if (!inItem && !string.IsNullOrWhiteSpace(labelText))
                        Add("label", labelText);
                    return;
                case Button button:
                    Add("button", Shown(button.Text));
                    return;
                case ImageButton imageButton:
                    Add("image button", (imageButton.Source as FileImageSource)?.File ?? imageButton.AutomationId);
                    return;
                case Entry entry:
                    Add("entry", entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "[" + entry.Placeholder + "] " + new string('*', entry.Text.Length) : (control != null ? Shown(null) : "[" + entry.Placeholder + "] " + entry.Text));
                    return;
                case Editor editor:
                    Add("editor", control != null ? Shown(null) : "[" + editor.Placeholder + "] " + editor.Text);
                    return;
                case SearchBar search:
                    Add("search", "[" + search.Placeholder + "] " + search.Text);
                    return;
                case Picker picker:
                    Add("picker", control != null ? Shown(null) : "[" + picker.Title + "] " + picker.SelectedItem);
                    return;
                case DatePicker date:
                    Add("date", Shown(date.Date.ToString(date.Format)));
                    return;
                case TimePicker time:
                    Add("time", Shown(DateTime.Today.Add(time.Time).ToString(time.Format)));
                    return;
                case SignaturePad.Forms.SignaturePadView pad:
                    Add("signature pad", pad.IsBlank ? "blank" : pad.Strokes.Count() + " stroke(s)");
                    return;
                case Switch toggle:
                    Add("switch", toggle.IsToggled ? "on" : "off");
                    return;
                case CheckBox check:
                    Add("check", check.IsChecked ? "[x]" : "[ ]");
                    return;
                case RadioButton radio:
                    Add("radio", (radio.IsChecked ? "(o) " : "( ) ") + radio.Content);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning && !inItem)
                        list.Add(new Item { Kind = "busy", Text = "...", Element = element });
                    return;
                case ListView listView:
                    WalkList(listView, list);
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView, list);
                    return;
            }

            var tapHere = element is Layout || element is ContentView || element is Image || element is Frame ? TapOf(element) : null;
            if (tapHere != null && !(element is Page))
                list.Add(new Item { Kind = "tap", Text = Texts(element), Element = element, Tap = tapHere });
            else if (control != null && element.GetType().GetProperty("Text")?.PropertyType == typeof(string))
                Add(element.GetType().Name, Shown(null));

            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, list, inItem);
            if (element == swiped && revealed != null)
                foreach (var swipeItem in revealed.Where(i => i.IsVisible).ToList())
                    list.Add(new Item { Kind = "swipe", Text = SwipeText(swipeItem), Element = (Element)swipeItem, Tap = () => Invoke(swipeItem) });
        }

        void WalkList(ListView listView, List<Item> list)
        {
            var templated = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            void AddCell(Cell cell, Action tap)
            {
                list.Add(new Item { Kind = "item", Text = Texts(cell), Element = cell, Tap = tap });
                if (cell is ViewCell viewCell && viewCell.View != null)
                    Walk(viewCell.View, list, true);
            }
            int shownCount = 0;
            if (listView.IsGroupingEnabled)
            {
                // At most 100 rows are listed, counted across all groups; on a device more rows
                // come into view by scrolling, but here rows past the hundredth never get a number
                // and can't be touched.
                for (int g = 0; g < templated.Count && shownCount < 100; g++)
                {
                    var group = templated.GetGroup(g);
                    // A group's header row shows its views, which take touches as any row's do.
                    if (group.HeaderContent != null)
                    {
                        list.Add(new Item { Kind = "group", Text = Texts(group.HeaderContent), Element = group.HeaderContent });
                        if (group.HeaderContent is ViewCell header && header.View != null)
                            Walk(header.View, list, true);
                    }
                    for (int i = 0; i < group.Count && shownCount < 100; i++, shownCount++)
                    {
                        int groupIndex = g, index = i;
                        var cell = group[i];
                        AddCell(cell, () => listView.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (int i = 0; i < templated.Count && shownCount < 100; i++, shownCount++)
                {
                    int index = i;
                    var cell = templated[i];
                    AddCell(cell, () => listView.NotifyRowTapped(index, cell));
                }
            }
            if (shownCount == 0 && listView.Footer == null)
                list.Add(new Item { Kind = "list", Text = "(empty)", Element = listView });
        }

        void WalkItems(ItemsView itemsView, List<Item> list)
        {
            var views = itemViews.GetOrCreateValue(itemsView);
            var source = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (itemsView is GroupableItemsView groupable && groupable.IsGrouped)
                source = source.SelectMany(g => (g as IEnumerable)?.Cast<object>() ?? new[] { g }).ToList();
            if (source.Count == 0 && itemsView.EmptyView is string empty)
                list.Add(new Item { Kind = "list", Text = empty, Element = itemsView });
            // As with ListView, only the first 100 data items get views and numbered lines; later
            // ones can't be reached by any command.
            foreach (var data in source.Take(100))
            {
                if (!views.TryGetValue(data, out var view))
                {
                    var template = itemsView.ItemTemplate;
                    if (template is DataTemplateSelector selector)
                        template = selector.SelectTemplate(data, itemsView);
                    view = template?.CreateContent() as View ?? new Label { Text = data?.ToString() };
                    view.BindingContext = data;
                    view.Parent = itemsView;
                    views[data] = view;
                }
                Action tap = null;
                if (itemsView is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                    tap = () => selectable.SelectedItem = data;
                list.Add(new Item { Kind = "item", Text = Texts(view), Element = view, Tap = tap ?? TapOf(view) });
                Walk(view, list, true);
            }
        }

        /// <summary>The texts an element shows, joined on one line.</summary>
        static string Texts(Element element)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                switch (e)
                {
                    case TextCell textCell:
                        texts.Add(textCell.Text);
                        texts.Add(textCell.Detail);
                        return;
                    case ViewCell viewCell:
                        if (viewCell.View != null)
                            Collect(viewCell.View);
                        return;
                    case Label label:
                        texts.Add(label.FormattedText?.ToString() ?? label.Text);
                        return;
                    case Button button:
                        texts.Add(button.Text);
                        return;
                    case Entry entry:
                        texts.Add(entry.Text);
                        return;
                }
                foreach (var child in ((IElementController)e).LogicalChildren)
                    Collect(child);
            }
            Collect(element);
            return string.Join(" · ", texts.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.Replace("\n", " ").Trim()));
        }
    }
}

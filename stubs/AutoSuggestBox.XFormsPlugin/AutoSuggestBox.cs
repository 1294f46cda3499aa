// Stand-in for dotMorten.Xamarin.Forms.AutoSuggestBox: a text box with a list of suggestions under
// it, made of Xamarin.Forms' own Entry and ListView so the host can type in it and tap a
// suggestion. Typing raises TextChanged; tapping a suggestion raises SuggestionChosen, then puts
// the suggestion's TextMemberPath value in the box and closes the list. The list shows each item's
// DisplayMemberPath value.
using System;
using System.Collections;
using Xamarin.Forms;

namespace dotMorten.Xamarin.Forms
{
    public class AutoSuggestBox : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AutoSuggestBox), string.Empty, BindingMode.TwoWay, propertyChanged: OnTextChanged);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(AutoSuggestBox), Color.Default, propertyChanged: (b, o, n) => ((AutoSuggestBox)b).entry.TextColor = (Color)n);

        public static readonly BindableProperty PlaceholderTextProperty =
            BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(AutoSuggestBox), string.Empty, propertyChanged: (b, o, n) => ((AutoSuggestBox)b).entry.Placeholder = (string)n);

        public static readonly BindableProperty PlaceholderTextColorProperty =
            BindableProperty.Create(nameof(PlaceholderTextColor), typeof(Color), typeof(AutoSuggestBox), Color.Default, propertyChanged: (b, o, n) => ((AutoSuggestBox)b).entry.PlaceholderColor = (Color)n);

        public static readonly BindableProperty TextMemberPathProperty =
            BindableProperty.Create(nameof(TextMemberPath), typeof(string), typeof(AutoSuggestBox), string.Empty);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(AutoSuggestBox), string.Empty, propertyChanged: (b, o, n) => ((AutoSuggestBox)b).SetItemTemplate());

        public static readonly BindableProperty IsSuggestionListOpenProperty =
            BindableProperty.Create(nameof(IsSuggestionListOpen), typeof(bool), typeof(AutoSuggestBox), false, propertyChanged: (b, o, n) => ((AutoSuggestBox)b).list.IsVisible = (bool)n);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(AutoSuggestBox), null, propertyChanged: (b, o, n) => ((AutoSuggestBox)b).list.ItemsSource = (IList)n);

        readonly Entry entry;
        readonly ListView list;

        public AutoSuggestBox()
        {
            entry = new Entry();
            entry.TextChanged += (sender, e) => Text = e.NewTextValue;
            list = new ListView { IsVisible = false };
            list.ItemTapped += OnSuggestionTapped;
            SetItemTemplate();
            Content = new StackLayout { Spacing = 0, Children = { entry, list } };
        }

        public event EventHandler<AutoSuggestBoxTextChangedEventArgs> TextChanged;

        /// <summary>
        /// Unlike the package, there is no QuerySubmitted event, so submitting the text raises
        /// nothing here.
        /// </summary>
        public event EventHandler<AutoSuggestBoxSuggestionChosenEventArgs> SuggestionChosen;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        public Color PlaceholderTextColor
        {
            get => (Color)GetValue(PlaceholderTextColorProperty);
            set => SetValue(PlaceholderTextColorProperty, value);
        }

        public string TextMemberPath
        {
            get => (string)GetValue(TextMemberPathProperty);
            set => SetValue(TextMemberPathProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public bool IsSuggestionListOpen
        {
            get => (bool)GetValue(IsSuggestionListOpenProperty);
            set => SetValue(IsSuggestionListOpenProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var box = (AutoSuggestBox)bindable;
            if (box.entry.Text != (string)newValue)
                box.entry.Text = (string)newValue;
            box.TextChanged?.Invoke(box, new AutoSuggestBoxTextChangedEventArgs());
        }

        void OnSuggestionTapped(object sender, ItemTappedEventArgs e)
        {
            SuggestionChosen?.Invoke(this, new AutoSuggestBoxSuggestionChosenEventArgs(e.Item));
            // Always writes the suggestion's text into the box; the package does so only while
            // UpdateTextOnSelect is true, a property this stub lacks.
            Text = ValueAt(e.Item, TextMemberPath)?.ToString() ?? string.Empty;
            IsSuggestionListOpen = false;
        }

        void SetItemTemplate()
        {
            var path = string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath;
            list.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, path);
                return cell;
            });
        }

        // The value of a property of the item named by a member path; the item itself for none.
        static object ValueAt(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
                return item;
            var property = item.GetType().GetProperty(path);
            return property == null ? item : property.GetValue(item);
        }
    }

    /// <summary>
    /// Carries no Reason here, unlike the package's args, which tell typing, a change from code and
    /// a chosen suggestion apart; handlers cannot tell their own Text writes from the user's.
    /// </summary>
    public class AutoSuggestBoxTextChangedEventArgs : EventArgs
    {
    }

    public class AutoSuggestBoxSuggestionChosenEventArgs : EventArgs
    {
        public AutoSuggestBoxSuggestionChosenEventArgs(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; }
    }
}

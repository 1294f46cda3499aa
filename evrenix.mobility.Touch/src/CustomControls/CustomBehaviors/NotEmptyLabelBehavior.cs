/*
 * Keeps a read-only IsValid flag for the Label it is attached to, treating the label as empty
 * while its text equals the value Trad.Localization returns for PlaceHolder. With Required false,
 * IsValid is set to true; with Required true, it is false only when the text matches that string.
 * Checks run on the Focused event and on any property change while the label is focused. Until the
 * first focused check, changes on an unfocused label reset IsValid to true. The handlers cast the
 * bindable to Label, so the behavior works only on Label instances.
 */
using evrenix.mobility.Touch.Cultures;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls.CustomBehaviors
{
    class NotEmptyLabelBehavior : Behavior
    {
        static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(nameof(IsValid),
                                                                                                    typeof(bool),
                                                                                                    typeof(NotEmptyLabelBehavior),
                                                                                                    default(bool));
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;
        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(
                                                                    propertyName: nameof(Required),
                                                                    returnType: typeof(bool),
                                                                    declaringType: typeof(NotEmptyLabelBehavior),
                                                                    defaultValue: default(bool));
        /// <summary>
        /// Untranslated text passed to Trad.Localization in each check; the result, not this value,
        /// is compared with the label text.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
                                                                    propertyName: nameof(PlaceHolder),
                                                                    returnType: typeof(string),
                                                                    declaringType: typeof(NotEmptyLabelBehavior),
                                                                    defaultValue: default(string));
        public bool Required
        {
            get => (bool)GetValue(RequiredProperty);
            set => SetValue(RequiredProperty, value);
        }
        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            private set => SetValue(IsValidPropertyKey, value);
        }
        /// <summary>
        /// Becomes true at the first focused check and stays true, which stops the reset to true in
        /// HandlePropertyChanged.
        /// </summary>
        bool HasAlreadyCheck = false;
        public NotEmptyLabelBehavior()
        {
            HasAlreadyCheck = false;
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            ((Label)bindable).PropertyChanged += HandlePropertyChanged;
            ((Label)bindable).Focused += HandleFocused;
            
        }

        void HandleFocused(object sender, FocusEventArgs e)
        {
            // Trace with Required true: text equal to the localized placeholder gives Equals true,
            // negated to false; other text, including "", gives true; null text makes the chain
            // null, and ?? turns that into true.
            IsValid = Required == true ? (!((Label)sender)?.Text?.Equals(Trad.Localization(PlaceHolder)) ?? true) : true;
            HasAlreadyCheck = true;
        }

        void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (((Label)sender).IsFocused)
            {
                IsValid = Required == true ? (!((Label)sender)?.Text?.Equals(Trad.Localization(PlaceHolder)) ?? true) : true;
                HasAlreadyCheck = true;
            }
            else
            {
                if (!HasAlreadyCheck)
                {
                    IsValid = true;// is valid at true cause if we change text without focus we lose inof
                }
            }
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            ((Label)bindable).PropertyChanged -= HandlePropertyChanged;
            ((Label)bindable).Focused -= HandleFocused;
        }
    }
}

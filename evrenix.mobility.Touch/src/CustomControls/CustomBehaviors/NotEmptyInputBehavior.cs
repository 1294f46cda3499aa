/*
 * Keeps a read-only IsValid flag for the InputView it is attached to. With Required false, IsValid
 * is set to true; with Required true, it is true only when the view's text has at least one
 * character. The view's Focused and PropertyChanged events drive the checks: a change while
 * focused re-evaluates, while a change before the first focused check forces IsValid back to true.
 * Text is read by casting the sender to Entry, falling back to Editor when that throws. One
 * instance holds one IsValid and one HasAlreadyCheck, so it reports on a single view at a time.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls.CustomBehaviors
{
    public class NotEmptyInputBehavior : Behavior
    {
        /// <summary>
        /// The key lets only this class write IsValid, through the private setter; bindings can
        /// read IsValidProperty but not set it.
        /// </summary>
        static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(nameof(IsValid),
                                                                                                    typeof(bool),
                                                                                                    typeof(NotEmptyInputBehavior),
                                                                                                    default(bool));
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;
        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(
                                                                    propertyName: nameof(Required),
                                                                    returnType: typeof(bool),
                                                                    declaringType: typeof(NotEmptyInputBehavior),
                                                                    defaultValue: default(bool));
        public bool Required
        {
            get => (bool)GetValue(RequiredProperty);
            set => SetValue(RequiredProperty, value);
        }
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            private set => SetValue(IsValidPropertyKey, value);
        }
        /// <summary>
        /// Set after the first focused check and never cleared, so from then on unfocused changes
        /// leave IsValid as it was.
        /// </summary>
        bool HasAlreadyCheck = false;
        public NotEmptyInputBehavior()
        {
            Required = (bool)RequiredProperty.DefaultValue;

            HasAlreadyCheck = false;
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            ((InputView)bindable).PropertyChanged += HandlePropertyChanged;
            ((InputView)bindable).Focused += HandleFocused;
        }

        void HandleFocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Null text makes Length null, and null > 0 is false, so null and "" both give
                // false; "a" gives 1 > 0, which is true.
                IsValid = Required == true ? ((Entry)sender)?.Text?.Length > 0 : true;
            }
            catch (System.Exception ex)
            {
                IsValid = Required == true ? ((Editor)sender)?.Text?.Length > 0 : true;
            }
            HasAlreadyCheck = true;
        }

        void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (((InputView)sender).IsFocused)
            {
                try
                {
                    IsValid = Required == true ? ((Entry)sender)?.Text?.Length > 0 : true;
                }
                catch (System.Exception ex)
                {
                    Editor htmlLabel = (Editor)sender;
                    IsValid = Required == true ? ((Editor)sender)?.Text?.Length > 0 : true;
                }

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
            ((InputView)bindable).PropertyChanged -= HandlePropertyChanged;
            ((InputView)bindable).Focused -= HandleFocused;
        }
    }
}

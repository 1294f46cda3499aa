/*
 * Numeric entry bound two-way to a decimal Value. While the field has focus, the text stays as
 * typed and only TypedValueChanged is raised; on Unfocused or Completed, RoundDecimal parses the
 * text, applies the limits, writes Value, reformats the text and raises RoundedValueChanged.
 * Outside focus, each Value change from a binding goes through RoundDecimal again, so the text
 * shows the cleaned number. While it is edited, the other elements of its FormComplementsViewModel
 * owner take no input.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using evrenix.mobility.Touch.ViewModels.Complements;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// Entry holding a decimal Value: the typed text is rounded to DecimalDigits, limited to Digits
    /// integer digits and kept between MinValue and MaxValue, the same way CustomIntegerEntry does
    /// for whole numbers.
    /// </summary>
    public class CustomDecimalEntry : CustomBorderedEntry
    {
        /// <summary>
        /// These extremes also mean "no limit" for the range checks in RoundDecimal.
        /// </summary>
        private const decimal DEFAULT_MAX_VALUE = decimal.MaxValue;
        private const decimal DEFAULT_MIN_VALUE = decimal.MinValue;

        public static readonly BindableProperty DigitsProperty = BindableProperty.Create(nameof(Digits), typeof(int), typeof(CustomDecimalEntry), 10);
        public static readonly BindableProperty DecimalDigitsProperty = BindableProperty.Create(nameof(DecimalDigits), typeof(int), typeof(CustomDecimalEntry), 2);
        /// <summary>
        /// TwoWay so the rounded number the user typed reaches the bound source.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(decimal), typeof(CustomDecimalEntry), default(decimal), BindingMode.TwoWay);
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(decimal), typeof(CustomDecimalEntry), DEFAULT_MIN_VALUE);
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(decimal), typeof(CustomDecimalEntry), DEFAULT_MAX_VALUE);

        public event EventHandler TypedValueChanged;
        public event EventHandler RoundedValueChanged;

        public int Digits { get => (int)GetValue(DigitsProperty); set => SetValue(DigitsProperty, value); }

        public int DecimalDigits { get => (int)GetValue(DecimalDigitsProperty); set => SetValue(DecimalDigitsProperty, value); }

        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set
            {
                // Skipping equal values ends the loop RoundDecimal would start: setting Value runs
                // OnPropertyChanged, which calls RoundDecimal again with the same number, and that
                // second assignment changes nothing.
                if (Value != value)
                    SetValue(ValueProperty, value);
            }
        }

        public decimal MinValue
        {
            get => (decimal)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public decimal MaxValue
        {
            get => (decimal)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        /// <summary>
        /// True between OnFocused and OnCompleted; it stops Value changes from rewriting the text
        /// while the user types, and it makes the second of Unfocused and Completed do nothing.
        /// </summary>
        bool focused = false;

        public CustomDecimalEntry()
        {
            Focused += OnFocused;
            Unfocused += OnCompleted;
            Completed += OnCompleted;
            TextChanged += OnTextChanged;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A new binding context brings a new Value, so the text is rebuilt from it in the
            // invariant form that RoundDecimal parses.
            RoundDecimal(Value.ToString(CultureInfo.InvariantCulture));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(Value) && !focused)
            {
                RoundDecimal(Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // As in CustomIntegerEntry: one-character edits or a paste count as typing.
                if (e != null && e.NewTextValue != null && e.OldTextValue != null)
                {
                    int lengthDifference = e.NewTextValue.Length - e.OldTextValue.Length;
                    var clippedText = await Clipboard.GetTextAsync();

                    // Edits of one character, or text equal to the clipboard content, count as
                    // typing, but going from the formatted zero to empty does not, since that is
                    // what OnFocused does to a zero value; "12" to "123" counts, while code
                    // setting "5" to "150" does not.
                    if ((lengthDifference == 1 || lengthDifference == -1 || e.NewTextValue == clippedText)
                        && !(e.NewTextValue == string.Empty && e.OldTextValue == FormatValue(0m)))
                        TypedValueChanged?.Invoke(this, new EventArgs());
                }
            }
            catch (Exception exc)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(OnTextChanged), exc.Message, exc, true);
            }
        }

        void OnFocused(object sender, FocusEventArgs e)
        {
            if (!focused)
            {
                // A zero value becomes the placeholder so typing starts on an empty field.
                if (Value == 0)
                {
                    Placeholder = FormatValue(Value);
                    Text = "";
                }
                else
                {
                    Text = FormatValue(Value);
                }

                focused = true;

                // The other elements of the owner stop taking touches until OnCompleted gives
                // input back, so only this field is active while it is edited.
                if (BindingContext is FormComplementsViewModel vm && vm.Owner != null)
                {
                    foreach (var element in vm.Owner)
                    {
                        if (element != vm)
                            element.InputTransparent = true;
                    }
                }
            }
        }

        void OnCompleted(object sender, EventArgs e)
        {
            if (focused)
            {
                focused = false;

                // Called with no argument, RoundDecimal reads the current trimmed Text.
                RoundDecimal();

                if (BindingContext is FormComplementsViewModel vm && vm.Owner != null)
                {
                    foreach (var element in vm.Owner)
                    {
                        if (element != vm)
                            element.InputTransparent = false;
                    }
                }
            }
        }

        string FormatValue(decimal value)
        {
            // Math.Round here uses banker's rounding, unlike the AwayFromZero in RoundDecimal; the
            // format prints up to 29 decimals with no trailing zeros, so 12.50 with DecimalDigits
            // 2 shows as 12.5, using the separator of EvrenixUtils.CurrentCulture. A negative
            // DecimalDigits counts as zero.
            return Math.Round(value, Math.Max(DecimalDigits, 0)).ToString("0.#############################", EvrenixUtils.CurrentCulture);
        }

        public void RoundDecimal(string editValueInitial = null)
        {
            try
            {
                editValueInitial = editValueInitial == null ? (Text?.Trim() ?? "") : editValueInitial;

                // Both separators are read as the decimal point; spaces are dropped.
                string newText = editValueInitial.Replace(" ", string.Empty).Replace(",", ".");

                if (string.IsNullOrEmpty(newText))
                {
                    // Empty input means zero, and the cleared text lets the placeholder show.
                    Value = 0;
                    Text = "";
                }
                else
                {
                    bool isNegative = newText.StartsWith("-", StringComparison.InvariantCulture);
                    decimal result;
                    // The integer part is counted without its sign: "-1234.5" gives "1234", four
                    // digits.
                    string integerPart = newText.Replace("-", string.Empty).Split('.')[0];

                    if (!decimal.TryParse(newText, NumberStyles.Any, CultureInfo.InvariantCulture, out result)
                        || (Digits > 0 && integerPart.Length > Digits))
                    {
                        // Over-long or unreadable input takes the largest value Digits allows, or
                        // MinValue when negative.
                        decimal valueMax = Digits <= 0 ? DEFAULT_MAX_VALUE : (decimal)Math.Pow(10, Digits) - 1;
                        result = isNegative ? MinValue : valueMax;
                    }

                    // With Digits 10 and DecimalDigits 2, "1 234,567" becomes "1234.567", parses
                    // to 1234.567 and rounds to 1234.57; with Digits 3, "12345" has five integer
                    // digits and becomes 999.
                    result = Math.Round(result, Math.Max(DecimalDigits, 0), MidpointRounding.AwayFromZero);

                    // The range clamps run after rounding, so a bound with more decimals than
                    // DecimalDigits is kept exactly.
                    if (MinValue != DEFAULT_MIN_VALUE && result < MinValue)
                        result = MinValue;
                    if (MaxValue != DEFAULT_MAX_VALUE && result > MaxValue)
                        result = MaxValue;

                    Value = result;
                    Text = FormatValue(Value);
                }

                // Raised on every completed pass, even when Value stayed the same.
                RoundedValueChanged?.Invoke(this, new EventArgs());
            }
            catch (Exception)
            {
            }
        }
    }
}

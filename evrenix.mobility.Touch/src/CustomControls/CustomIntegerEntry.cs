/*
 * An integer entry field that keeps a bindable int Value in step with its text. Focusing the field
 * loads the digits for editing, or clears it and shows "0" as placeholder when Value is 0. Unfocus
 * and Completed both lead into RoundInteger, which strips separators, limits the digit count,
 * clamps to MinValue/MaxValue, writes Value and Text back and raises RoundedValueChanged. Text
 * edits raise TypedValueChanged only for single-character changes or text matching the clipboard.
 * While editing, other elements of the view model's Owner are made input-transparent, and the
 * focused flag makes the focus and completion handlers run once per editing session.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using evrenix.mobility.Touch.ViewModels.Complements;
using Microsoft.AppCenter.Crashes;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    public class CustomIntegerEntry : CustomBorderedEntry
    {
        /// <summary>
        /// These are sentinels, not real limits: a MinValue or MaxValue left at them means "no
        /// bound", and RoundInteger skips clamping for it.
        /// </summary>
        private const int DEFAULT_MAX_VALUE = int.MaxValue;
        private const int DEFAULT_MIN_VALUE = int.MinValue;

        /// <summary>
        /// The default caps input at 4 digits. A Digits of 0 turns off the length check in
        /// RoundInteger.
        /// </summary>
        public static readonly BindableProperty DigitsProperty = BindableProperty.Create(nameof(DigitsProperty), typeof(int), typeof(CustomIntegerEntry), 4);
        /// <summary>
        /// TwoWay, so a value rounded by RoundInteger flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(int), typeof(CustomIntegerEntry), default(int), BindingMode.TwoWay);
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValueProperty), typeof(int), typeof(CustomIntegerEntry), DEFAULT_MIN_VALUE);
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValueProperty), typeof(int), typeof(CustomIntegerEntry), DEFAULT_MAX_VALUE);

        /// <summary>
        /// Raised from OnTextChanged for edits that look typed or pasted; RoundedValueChanged is
        /// raised after RoundInteger has normalised the value.
        /// </summary>
        public event TypedValueChangedHandler TypedValueChanged;
        public event RoundedValueChangedHandler RoundedValueChanged;

        public int Digits { get => (int)GetValue(DigitsProperty); set => SetValue(DigitsProperty, value); }

        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set
            {
                // Skipping equal values avoids a needless SetValue and the reformatting pass that
                // OnPropertyChanged would run.
                if (Value != value)
                    SetValue(ValueProperty, value);
            }
        }

        public int MinValue
        {
            get => (int)GetValue(MinValueProperty);
            set
            {
                if (MinValue != value)
                    SetValue(MinValueProperty, value);
            }
        }

        public int MaxValue
        {
            get => (int)GetValue(MaxValueProperty);
            set
            {
                if (MaxValue != value)
                    SetValue(MaxValueProperty, value);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A new context can bring a new Value, so Text is rebuilt from it, including clamping.
            RoundInteger(Value.ToString(CultureInfo.InvariantCulture));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // RoundInteger may itself set Value when clamping, which re-enters here once. The
            // second pass finds the value already in range, so the setter's equality check stops
            // the loop.
            if (propertyName == nameof(Value))
            {
                RoundInteger(Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Unfocused and Completed can both fire for one edit. The flag makes OnCompleted act only
        /// once per focus, and stops OnFocused from reloading text while already editing.
        /// </summary>
        bool focused = false;

        public CustomIntegerEntry()
        {
            Focused += OnFocused;
            Unfocused += OnCompleted;
            Completed += OnCompleted;
            TextChanged += OnTextChanged;
        }


        async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A first text assignment has a null OldTextValue and is ignored.
                if (e != null && sender != null && e.NewTextValue != null && e.OldTextValue != null)
                {
                    int lengthDifference = e.NewTextValue.Length - e.OldTextValue.Length;

                    var clippedText = await Clipboard.GetTextAsync();

                    // Because && binds tighter than ||, this fires when the length changes by
                    // exactly one character, or when the new text equals the clipboard. For
                    // example, typing "12"→"123" fires, and a paste matching the clipboard fires
                    // even when many characters change. A programmatic "12"→"1,234" does not.
                    // Going from "0" to "", as OnFocused does, is also excluded.
                    if (!(lengthDifference == 0 &&
                         (string.IsNullOrEmpty(clippedText) || (e.NewTextValue != clippedText)) ||
                        (lengthDifference < -1 || lengthDifference > 1) &&
                        (string.IsNullOrEmpty(clippedText) || (e.NewTextValue != clippedText)))
                        && !(e.NewTextValue == string.Empty && e.OldTextValue == ValueProperty.DefaultValue.ToString())
                        )
                        TypedValueChanged?.Invoke(this, new EventArgs());
                }
            }
            catch (Exception exc)
            {
                // The method is async void, so an exception would escape to the synchronization
                // context if it were not caught and logged here.
                Crashes.TrackError(exc);
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(OnTextChanged), exc.Message, exc, true);
            }
        }

        void OnFocused(object sender, FocusEventArgs e)
        {
            if (!focused)
            {
                // With Value 0 the field starts empty, so the user types over nothing instead of
                // deleting a leading "0".
                if (Value == 0)
                {
                    Placeholder = FormatValue(Value, CultureInfo.InvariantCulture).Replace(",", "").Replace(" ", "");
                    Text = "";
                }
                else
                {
                    Text = FormatValue(Value, CultureInfo.InvariantCulture).Replace(",", "").Replace(" ", "");
                }

                focused = true;

                // Making the sibling elements input-transparent keeps taps on them from
                // interfering while this field has focus; OnCompleted undoes it.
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

                // Restores the "0" cleared by OnFocused when nothing was typed, so RoundInteger
                // parses 0 instead of taking the empty branch.
                if (Value == 0 && string.IsNullOrEmpty(Text))
                {
                    Text = FormatValue(Value, CultureInfo.InvariantCulture).Replace(",", "").Replace(" ", "");
                }

                // No argument, so the text the user typed is parsed.
                RoundInteger();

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

        /// <summary>
        /// A null provider makes ToString use the current culture, as RoundInteger does for its
        /// final Text.
        /// </summary>
        string FormatValue(int defaultValue, IFormatProvider provider = null)
        {
            return defaultValue.ToString(provider);
        }

        public void RoundInteger(string editValueInitial = null)
        {
            try
            {
                long newValue = 0;
                bool isNegative = false;

                // An explicit argument (the Value from OnPropertyChanged) wins over the current
                // Text.
                editValueInitial = editValueInitial == null ? (Text?.Trim() ?? "") : editValueInitial;

                // Commas, spaces and periods are all removed, so "1,234" becomes "1234" and "12.5"
                // becomes "125".
                string newText = editValueInitial.Replace(",", string.Empty).Replace(" ", string.Empty).Replace(".", string.Empty);

                if (!string.IsNullOrEmpty(newText))
                {
                    try
                    {
                        // The sign is taken from the untrimmed-of-separators input. Every "-" is
                        // then dropped, so "-12" parses as 12 and is negated later. A "-" anywhere
                        // else makes the parse fail.
                        if (editValueInitial.StartsWith("-", StringComparison.InvariantCulture))
                        {
                            isNegative = true;
                            newText = newText.Replace("-", string.Empty);
                        }

                        // A failed parse becomes long.MaxValue, which the next check turns into
                        // the fallback path.
                        newValue = long.TryParse(newText, out long auxValue) ? auxValue : long.MaxValue;

                        string tempResult = "";

                        // With Digits 4, "12345" has 5 digits and goes to the fallback, giving
                        // 9999.
                        if (newValue >= long.MaxValue || (Digits != 0 && newText.Length > Digits))
                        {
                            throw new Exception();
                        }

                        tempResult = newValue.ToString();

                        if (isNegative)
                        {
                            tempResult = "-" + tempResult;
                        }

                        // Values that fit a long but not an int, such as "-3000000000" with Digits
                        // 0, fail here and also reach the fallback.
                        if (int.TryParse(tempResult, NumberStyles.Any, CultureInfo.InvariantCulture, out var updatedValue))
                        {
                            int result = updatedValue;

                            // Only bounds set away from the sentinels are applied. With MinValue
                            // 10 and MaxValue 50, "7" becomes 10 and "80" becomes 50.
                            if (MinValue != DEFAULT_MIN_VALUE)
                            {
                                result = updatedValue < MinValue ? MinValue : updatedValue;
                            }

                            if (MaxValue != DEFAULT_MAX_VALUE)
                            {
                                result = result > MaxValue ? MaxValue : result;
                            }

                            Value = result;

                            Text = FormatValue(Value);
                        }
                        else
                        {
                            throw new Exception();
                        }
                    }
                    catch (Exception)
                    {
                        // The fallback for over-long or out-of-range input: with Digits 4 it gives
                        // 10^4 − 1 = 9999, while negative input takes MinValue, or -9999 when no
                        // minimum is set.
                        int valueMax = Digits <= 0 ? DEFAULT_MAX_VALUE : (int)(Math.Pow(10, Digits) - 1);

                        Value = isNegative ? (MinValue != DEFAULT_MIN_VALUE ? MinValue : -valueMax) : valueMax;

                        Text = FormatValue(Value);
                    }
                }
                else
                {
                    // Empty input leaves the field blank with Value 0, rather than showing "0".
                    Value = 0;
                    Text = "";
                }

                // Reached after every path that did not throw, including the empty one. The outer
                // catch swallows any failure without raising the event.
                RoundedValueChanged?.Invoke(this, new EventArgs());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both handlers carry only the sender. Listeners read Value from the control.
        /// </summary>
        public delegate void TypedValueChangedHandler(object sender, EventArgs e);
        public delegate void RoundedValueChangedHandler(object sender, EventArgs e);
    }
}

using System;
using evrenix.mobility.Touch.Services;
using Xamarin.Forms;

namespace evrenix.evrenixTouch.Service
{
    /// <summary>
    /// The soft keyboard: Android opens it while a text field (Entry, Editor, SearchBar) has the
    /// focus and closes it when the field loses it. Every field the app shows is followed.
    /// </summary>
    public class KeyboardService : IKeyboardService
    {
        public event EventHandler KeyboardIsShown;

        public event EventHandler KeyboardIsHidden;

        public KeyboardService()
        {
            Application.Current.DescendantAdded += (sender, e) =>
            {
                if (e.Element is InputView field)
                {
                    field.Focused += (s, a) => KeyboardIsShown?.Invoke(this, EventArgs.Empty);
                    field.Unfocused += (s, a) => KeyboardIsHidden?.Invoke(this, EventArgs.Empty);
                }
            };
        }
    }
}

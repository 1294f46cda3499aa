using System;

namespace evrenix.mobility.Touch.Services
{
    /// <summary>
    /// The platform's soft keyboard, raising an event when it shows and when it hides.
    /// </summary>
    public interface IKeyboardService
    {
        event EventHandler KeyboardIsShown;

        event EventHandler KeyboardIsHidden;
    }
}

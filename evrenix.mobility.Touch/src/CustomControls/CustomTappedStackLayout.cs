/*
 * Exposes a tap command and a long-press command on a StackLayout as bindable properties, each
 * with its own parameter, so a view model can bind both. Each Execute method runs its command only
 * when the layout is enabled, the command is set and CanExecute accepts the matching parameter. In
 * every other case it silently does nothing.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// StackLayout that runs a command when tapped and another on a long press; the platform
    /// renderer shows TappedBackgroundColor while the finger is down and calls ExecuteClickCommand
    /// and ExecutePressCommand.
    /// </summary>
    public class CustomTappedStackLayout : StackLayout
    {
        /// <summary>
        /// Defaults to Color.Default; nothing in this class acts on the value, it is only stored
        /// for whatever draws the pressed state.
        /// </summary>
        public static readonly BindableProperty TappedBackgroundColorProperty = BindableProperty.Create(nameof(TappedBackgroundColor), typeof(Color), typeof(CustomTappedStackLayout), Color.Default);
        /// <summary>
        /// Command and CommandParameter feed ExecuteClickCommand, while PressCommand and
        /// PressCommandParameter feed ExecutePressCommand; all default to null, which turns the
        /// matching Execute method into a no-op.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomTappedStackLayout), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomTappedStackLayout), null);
        public static readonly BindableProperty PressCommandProperty = BindableProperty.Create(nameof(PressCommand), typeof(ICommand), typeof(CustomTappedStackLayout), null);
        public static readonly BindableProperty PressCommandParameterProperty = BindableProperty.Create(nameof(PressCommandParameter), typeof(object), typeof(CustomTappedStackLayout), null);

        public Color TappedBackgroundColor
        {
            get { return (Color)GetValue(TappedBackgroundColorProperty); }
            set { SetValue(TappedBackgroundColorProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public ICommand PressCommand
        {
            get { return (ICommand)GetValue(PressCommandProperty); }
            set { SetValue(PressCommandProperty, value); }
        }

        public object PressCommandParameter
        {
            get { return GetValue(PressCommandParameterProperty); }
            set { SetValue(PressCommandParameterProperty, value); }
        }

        /// <summary>
        /// Binding IsEnabled to false, as the store row in FormDemandeArticleLibelleMagasin does
        /// when it is read-only, blocks the tap even if the command could run; the same parameter
        /// goes to CanExecute and Execute.
        /// </summary>
        public void ExecuteClickCommand()
        {
            if (IsEnabled && Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }

        /// <summary>
        /// Same guard as ExecuteClickCommand but over the press pair only, so a long press never
        /// falls back to Command.
        /// </summary>
        public void ExecutePressCommand()
        {
            if (IsEnabled && PressCommand != null && PressCommand.CanExecute(PressCommandParameter))
                PressCommand.Execute(PressCommandParameter);
        }
    }
}

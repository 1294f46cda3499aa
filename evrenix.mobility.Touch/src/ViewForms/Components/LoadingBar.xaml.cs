/*
 * Shows a thin loading bar that opens to 4 units high while running, sweeps its inner gradient
 * repeatedly, and collapses when stopped. Changes to IsRunning, whether set directly or through a
 * binding, reach the setter, which creates or cancels the shared cancellation source.
 * AnimateBackground runs on the main thread and polls that source between sweeps to decide when to
 * close the bar.
 */
using System;
using System.Threading.Tasks;

using tools;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewForms.Resources;
using System.Threading;
using static tools.Diagnostic;

namespace evrenix.mobility.Touch.ViewForms.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingBar : ContentView
    {
        private const double MINHEIGHT = 0;
        private const double MAXHEIGHT = 4;
        private CancellationTokenSource _animationCanellationTokenSource;
        /// <summary>
        /// The change callback routes bound or styled values through the IsRunning setter so the
        /// animation starts or stops.
        /// </summary>
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create("IsRunning", typeof(bool), typeof(LoadingBar), default(bool), BindingMode.OneWay, null, IsRunningPropertyChanged);
        /// <summary>
        /// Has no change callback, so only the ForegroundColor setter writes the color into the
        /// gradient.
        /// </summary>
        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.Create("ForegroundColor", typeof(Color), typeof(LoadingBar), Colors.Marine, BindingMode.OneWay);

        public bool IsRunning
        {
            get
            {
                return (bool)GetValue(IsRunningProperty);
            }

            set
            {
                SetValue(IsRunningProperty, value);
                if (value)
                {
                    // An existing source is reused, so a second true keeps the same token.
                    if (_animationCanellationTokenSource == null)
                        _animationCanellationTokenSource = new CancellationTokenSource();
                    // Posted to the main thread because the animation changes view properties.
                    Device.BeginInvokeOnMainThread(AnimateBackground);
                }
                else
                {
                    // Cancelling ends the loop at its next check, and the null left behind also
                    // reads as stopped.
                    if (_animationCanellationTokenSource != null)
                    {
                        _animationCanellationTokenSource.Cancel();
                        _animationCanellationTokenSource.Dispose();
                        _animationCanellationTokenSource = null;
                    }
                }
            }
        }

        public Color ForegroundColor
        {
            get
            {
                return (Color)GetValue(ForegroundColorProperty);
            }
            set
            {
                SetValue(ForegroundColorProperty, value);
                // Requires the inner background to be a LinearGradientBrush with at least three
                // stops; the third stop takes the color.
                var foregroundGradient = loadingBarInner.Background as LinearGradientBrush;
                foregroundGradient.GradientStops[2].Color = value;
            }
        }

        public LoadingBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Being async void, its failures cannot reach a caller, so they are logged below.
        /// </summary>
        private async void AnimateBackground()
        {
            try
            {
                if (loadingBarInner != null && loadingBarOuter != null)
                {
                    // Opens the bar from 0 to 4 in 150 ms.
                    loadingBarOuter.Animate("gradientOpening", input =>
                    {
                        loadingBarOuter.HeightRequest = input;
                    }, MINHEIGHT, MAXHEIGHT, length: 150, easing: Easing.SinIn);
                    // A null source counts as cancelled through the `?? true` fallback. Each pass
                    // sweeps AnchorX from 1 to 0 over 3000 ms, waits the same 3000 ms, then sets
                    // it to 0.
                    while (!(_animationCanellationTokenSource?.IsCancellationRequested ?? true))
                    {
                        loadingBarInner.Animate("gradientForwarding", input =>
                        {
                            loadingBarInner.AnchorX = input;
                        }, start: 1, end: 0, length: 3000, easing: Easing.SinIn);
                        await Task.Delay(3000);
                        loadingBarInner.AnchorX = 0;
                    }
                    // Stops any sweep in progress before closing the bar from 4 to 0.
                    loadingBarInner.AbortAnimation("gradientForwarding");
                    loadingBarOuter.Animate("gradientClosing", input =>
                    {
                        loadingBarOuter.HeightRequest = input;
                    }, start: MAXHEIGHT, end: MINHEIGHT, length: 150, easing: Easing.SinIn);
                }
            }
            catch (Exception exception)
            {
                Log(ELevelLog.Error, "LoadingBar/AnimateBackground", exception.Message, exception, true);
            }
        }

        private static void IsRunningPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as LoadingBar;
            control.IsRunning = (bool)newValue;
        }
    }
}

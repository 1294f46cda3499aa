using System;
using System.Linq;
using engine;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Login;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// The application: its resources, the navigation page that holds every screen (the session
    /// list first), and the answers to the synchronisation engine's events.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public const bool DEFAULT_ANIMATED = true;

        /// <summary>
        /// Insets of the screen's unsafe areas (notch, rounded corners); none unless the platform
        /// sets them.
        /// </summary>
        public static SafeAreasInsets SafeAreas { get; } = new SafeAreasInsets();

        public static bool IsLandscape => DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;

        /// <summary>
        /// The page on top: the last modal page when one is shown, else the top of the navigation
        /// stack.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                INavigation navigation = Current?.MainPage?.Navigation;
                if (navigation == null) return Current?.MainPage;

                Page page = navigation.ModalStack.LastOrDefault();
                if (page is NavigationPage modalNavigation) page = modalNavigation.CurrentPage;
                return page ?? navigation.NavigationStack.LastOrDefault() ?? Current.MainPage;
            }
        }

        /// <summary>
        /// The page under the top one in the navigation stack, null when the stack holds one page.
        /// </summary>
        public static Page PreviousPage
        {
            get
            {
                var stack = Current?.MainPage?.Navigation?.NavigationStack;
                return stack != null && stack.Count > 1 ? stack[stack.Count - 2] : null;
            }
        }

        public static bool IsModal => (Current?.MainPage?.Navigation?.ModalStack.Count ?? 0) > 0;

        /// <summary>
        /// The application resource of that key (merged dictionaries included), null when absent.
        /// </summary>
        public static object GetResourceValue(string key)
        {
            if (Current != null && Current.Resources.TryGetValue(key, out object value))
                return value;
            return null;
        }

        public App()
        {
            InitializeComponent();

            // Order matters: colours, fonts and values first, then converters, styles and the
            // templates that use them.
            Resources.MergedDictionaries.Add(new ViewForms.Resources.Colors());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.Fonts());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.Values());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.FontAwesome());
            Resources.MergedDictionaries.Add(new Converters._Converters());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.Styles());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.StylesInputs());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.StylesListes());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.StylesAccordion());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.StylesNavBar());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.StylesSwipeViews());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.StylesMaps());
            Resources.MergedDictionaries.Add(new ViewForms.Resources.StylesTouchDI());
            Resources.MergedDictionaries.Add(new ViewForms.Templates.TemplatesSelector());

            // View models reach the navigation through DependencyService.
            DependencyService.Register<INavigationService, NavigationService>();

            Sync.Engine.SynchroStep += Engine_SynchroStep;
            Sync.Engine.BackgroundSynchronizationPerforming += Engine_BackgroundSynchronizationPerforming;

            // The session list (LoginViewModel's page) becomes the root of the navigation page;
            // after sign-in the home page is pushed over it.
            MainPage = new NavigationPage();
            DependencyService.Get<INavigationService>().Navigate<LoginViewModel>(new object[0]);
        }

        private void Engine_SynchroStep(object sender, SynchroEventArgs e)
        {
            switch (e.State)
            {
                case SynchroEventArgs.EState.Authenticate:
                    AbstractAppManager.Instance.NavigateToHome(DEFAULT_ANIMATED);
                    break;

                case SynchroEventArgs.EState.ChangePassword:
                    MainThread.BeginInvokeOnMainThread(() => MessagingCenter.Send<Application>(this, "changePassword"));
                    break;

                case SynchroEventArgs.EState.OnGoing:
                    (CurrentPage?.BindingContext as ViewModelBase)?.NotifyStep(e.Message1, e.Message2);
                    break;

                case SynchroEventArgs.EState.Stop:
                case SynchroEventArgs.EState.Complete:
                case SynchroEventArgs.EState.Error:
                case SynchroEventArgs.EState.FailAuthenticate:
                    // Every screen of the stack may have shown the progress (the session list
                    // shows it while the home page is pushed), so each is told.
                    var navigation = Current?.MainPage?.Navigation;
                    if (navigation == null) break;
                    foreach (var page in navigation.NavigationStack.Concat(navigation.ModalStack).ToList())
                    {
                        (page?.BindingContext as ViewModelBase)?.NotifyStop();
                    }
                    break;
            }
        }

        private void Engine_BackgroundSynchronizationPerforming(object sender, bool performing)
        {
            (CurrentPage?.BindingContext as ViewModelBase)?.RaisePropertyChange(nameof(ViewModelBase.IsBackgroundSynchronizationPerforming));
        }
    }

    /// <summary>
    /// Screen insets that content keeps clear of.
    /// </summary>
    public class SafeAreasInsets
    {
        public Thickness SafeInsets { get; set; } = new Thickness(0);

        public bool IsDeviceWithSafeAreas => SafeInsets.Left > 0 || SafeInsets.Top > 0 || SafeInsets.Right > 0 || SafeInsets.Bottom > 0;
    }
}

/*
 * Shows an intervention's details from a DetailInterventionsViewModel and keeps the page in step
 * with it. Setting the binding context captures the view model once and runs the appearing logic
 * right away. That logic publishes the current intervention to the shared factory, reloads data
 * and subscribes to "scrollTo" messages, which OnDisappearing removes. The search zone opens and
 * closes by animating its height request, and the menu handlers toggle view-model flags.
 */
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Intervention;
using dao;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{

  public partial class DetailInterventionsView : ContentPage, IBasePage
  {
    public DetailInterventionsViewModel CurrentViewModel { get; set; }
    /// <summary>
    /// Stays true until OnAppearing first runs with a view model, so the menu reset below happens
    /// once.
    /// </summary>
    private bool firstAppearing = true;

    public DetailInterventionsView(DetailInterventionsViewModel vm = null)
    {
      // On UWP the layout is built later on the main thread, and the vm argument is not applied
      // here.
      if (Device.RuntimePlatform.Equals(Device.UWP))
      {
        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => InitializeComponent());
      }
      else
      {

        if (vm != null) {

          BindingContext = vm; 

        }
        
        InitializeComponent();
      }
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();
      // Only the first DetailInterventionsViewModel is captured, because CurrentViewModel is
      // non-null after that.
      if (BindingContext != null && CurrentViewModel == null && BindingContext is DetailInterventionsViewModel)
      {
        var newView = CurrentViewModel == null;
        CurrentViewModel = (DetailInterventionsViewModel)BindingContext;
        // Calling OnAppearing here loads data as soon as the view model is known, without waiting
        // for the platform to show the page.
        if (newView) OnAppearing();
      }
    }

    protected override void OnAppearing()
    {

      base.OnAppearing();
      if (CurrentViewModel != null)
      {
        // The intervention is set on the factory before LoadData runs.
        if (CurrentViewModel.CurrentItv != null) InterventionFactory.Factory.Persistent = CurrentViewModel.CurrentItv;
        CurrentViewModel.LoadData(false);
        // This subscription is paired with the unsubscribe in OnDisappearing.
        MessageSubscribe();
        if (firstAppearing)
        {
          CurrentViewModel.RaisePropertyChange(nameof(CurrentViewModel.FiltresActifs));
          CurrentViewModel.MenuVisible = false;
          CurrentViewModel.MenuIsOpen = false;
          firstAppearing = false;
        }
        else if (CurrentViewModel.InterventionViewModel.ShouldRefresh || CurrentViewModel.NeedRefresh)
        {
          CurrentViewModel.NeedRefresh = false;
          CurrentViewModel.InterventionViewModel.ShouldRefresh = false;
        }
      }
    }

    protected override void OnDisappearing()
    {
      MessageUnsubscribe();
    }

    private void MessageSubscribe()
    {
      MessagingCenter.Subscribe<InterventionViewModel, object>(this, "scrollTo", (sender, arg) =>
      {
        if (arg != null)
        {
          // Any exception from ScrollTo is ignored.
          try { list.ScrollTo(arg, ScrollToPosition.Center, false); }
          catch (Exception) { }
        }
      });
    }

    private void MessageUnsubscribe()
    {
      MessagingCenter.Unsubscribe<InterventionViewModel, Object>(this, "scrollTo");
    }

    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);
      var isTablet = Device.Idiom.Equals(TargetIdiom.Tablet);
      if (CurrentViewModel != null) { CurrentViewModel.RaisePropertyChange(nameof(CurrentViewModel.LandscapeMode)); }
      content.Padding = isTablet ? new Thickness(20, 0) : new Thickness(0);
      if (Device.RuntimePlatform == "Android")
      {
        // On Android, a button narrower than 200 units falls back to the default text size.
        if (changeStatusButton.Width < 200) {
          changeStatusButton.FontSize = Fonts.DefaultTextSize;
        }
      }
    }

    private void OnOpenContextualMenu(object sender, EventArgs e)
    {
      CurrentViewModel.MenuContextualIsOpen = !CurrentViewModel.MenuContextualIsOpen;
      CurrentViewModel.MenuVisible = false;
      CurrentViewModel.MenuIsOpen = CurrentViewModel.MenuContextualIsOpen|| CurrentViewModel.MenuVisible;
      CurrentViewModel.IsMenuOpen = CurrentViewModel.MenuIsOpen;
    }

    /// <summary>
    /// Whether the search zone stays open when the page is shown again; the owning page clears it
    /// when another tab is chosen.
    /// </summary>
    public static bool SearchBarIsOpen { get; set; }

    public void UpdateSearchBarVisibility()
    {
      if (!SearchBarIsOpen) SearchZone.HeightRequest = 0;
    }

    public async void ChangeSearchbarVisibility()
    {
      // A height above zero is taken to mean the zone is open, so this branch animates it shut.
      if (SearchZone.Height > 0)
      {
        await Task.Delay(100);
        search.Unfocus();

        Animation animate = new Animation((d) => SearchZone.HeightRequest = d,
                     SearchZone.Height,
                     0, Easing.CubicIn);
        animate.Commit(this, "closeSearch", 16, 400);
      }
      else
      {
        // The target height is 105 when task types are visible or there is no view model, and 60
        // otherwise.
        var height = CurrentViewModel?.TypeTacheVisible ?? true ? 105 : 60;
        Animation animate = new Animation((d) => SearchZone.HeightRequest = d, 0,
                     height, Easing.CubicOut);

        // The search entry gets focus only after the opening animation finishes.
        animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
        {
          search.Focus();
        });
      }
    }


    private void OnSearchTextChange(object sender, TextChangedEventArgs e)
    {
      if (CurrentViewModel != null) CurrentViewModel?.SearchCommand?.Execute(null);
    }

    private void OnOpenMenu(object sender, EventArgs e)
    {
      CurrentViewModel.MenuVisible = !CurrentViewModel.MenuVisible;
      CurrentViewModel.MenuIsOpen = CurrentViewModel.ContextualMenuIsOpen ||CurrentViewModel.MenuVisible;
    }

    public void ApplyOnAppearing()
    {
      // Lets outside code rerun the appearing logic, including the data reload and the message
      // subscription.
      OnAppearing();
    }
  }
}

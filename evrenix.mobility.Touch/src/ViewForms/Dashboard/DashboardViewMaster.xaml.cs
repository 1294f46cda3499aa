/*
 * Lays out the dashboard menu page around the device's safe-area insets. Each time the page gets a
 * size, it recomputes spacer heights, list margin and button padding, and writes header and
 * list-item paddings into the page resources under fixed keys.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardViewMaster : ContentPage
    {

        public ListView ListView;

        #region .Ctor

        public DashboardViewMaster()
        {
            InitializeComponent();
        }
        #endregion .Ctor

        #region Overrides

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The bottom spacer is at least 10 tall: a bottom inset of 0 gives 10, while an inset
            // of 34 gives 34.
            bottomInset.HeightRequest = Math.Max(App.SafeAreas.SafeInsets.Bottom, 10);
            topInset.HeightRequest = Math.Max(App.SafeAreas.SafeInsets.Top, 0);
            MenuItemsListView.Margin = new Thickness(Math.Max(App.SafeAreas.SafeInsets.Left, 0), 10, 0, 0);
            gridButtons.Padding = new Thickness(Math.Max(App.SafeAreas.SafeInsets.Left, 10), 10, 10, 0);
            // Each resource entry is replaced with a new Thickness whose left side is the left
            // inset but at least 15.
            Resources["headerContainerPadding"] = new Thickness(Math.Max(App.SafeAreas.SafeInsets.Left, 15), 0, 0, 0);
            Resources["listHeaderTemplateContainerPadding"] = new Thickness(Math.Max(App.SafeAreas.SafeInsets.Left, 15), 0, 15, 0);
            Resources["listTemplateContainerPadding"] = new Thickness(Math.Max(App.SafeAreas.SafeInsets.Left, 10), 5, 10, 5);
        }
        #endregion Overrides
    }
}

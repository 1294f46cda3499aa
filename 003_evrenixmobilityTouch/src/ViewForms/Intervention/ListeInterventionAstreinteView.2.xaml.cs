#pragma warning disable XFA001 // Consider marking event handler as 'protected'

using evrenix.mobility.Touch.CustomControls;
using PancakeView = Xamarin.Forms.PancakeView.PancakeView;

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class ListeInterventionAstreinteView : ContentPage, IBasePage
    {
        public ListeInterventionAstreinteView() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Toggles only the search bar; its parent SearchZone keeps HeightRequest 0, so this flag
        /// alone need not make the bar appear. Also wired to the toolbar icon and every group
        /// header tap.
        /// </summary>
        protected void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            this.search.IsVisible = !this.search.IsVisible;
        }

        protected void OnOpenKebabMenu(object sender = null, EventArgs e = null)
        {
            // Disables the menu items while the kebab menu is open; OnCloseMenu re-enables them,
            // so both must stay paired.
            this.menuTop.IsEnabled = false;
            this.ViewModel.IsKebabMenuOpen = true;
        }

        protected void OnCloseMenu(object sender = null, EventArgs e = null)
        {
            // The dimmed overlay that calls this is bound to MenuOpen, not IsKebabMenuOpen.
            this.menuTop.IsEnabled = true;
            this.ViewModel.IsKebabMenuOpen = false;
        }
    }
}

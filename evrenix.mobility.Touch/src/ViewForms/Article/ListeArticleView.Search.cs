/*
 * Toggles the article list's search zone with a 400 ms height animation, moving keyboard focus and
 * recoloring the loading bar to match the new state.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    public partial class ListeArticleView : ContentPage, IBasePage
    {

        async void SearchButton_Clicked(object sender, EventArgs e)
        {
            await Task.Delay(100);

            // Any rendered height above zero counts as open, so a zone still part-way through
            // opening is closed on a second tap.
            if (this.SearchZone.Height > 0)
            {
                // close_search
                this.search.Unfocus();
                // Animates from 105 down to 0 in 16 ms steps, and the finish callback pins the
                // height at 0.
                new Animation(d => this.SearchZone.HeightRequest = d, 105, 0)
                .Commit(this, "closeSearch", 16, 400, Easing.CubicIn,
                        (v, c) => this.SearchZone.HeightRequest = 0);
                this.loadingBar.BackgroundColor = (Color)App.GetResourceValue("LightGrayEvrenix");
            }
            else
            {
                // open_search
                new Animation(d => this.SearchZone.HeightRequest = d, 0, 105, Easing.CubicOut)
                .Commit(this, "openSearch", 16, 400, Easing.CubicInOut,
                        (a, b) => this.search.Focus());
                // Opening focuses the search field only after the animation finishes.
                this.loadingBar.BackgroundColor = (Color)App.GetResourceValue("BlueElectriqueEvrenix");

            }
        }

    }
}

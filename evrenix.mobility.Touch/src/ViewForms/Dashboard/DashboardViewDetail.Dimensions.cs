/*
 * Holds default layout sizes for dashboard tiles and shortcuts, plus two helpers of the dashboard
 * page. One animates the bookmarks row of the grid open or closed, depending on whether the view
 * model has bookmarks, and recolours a running loading bar to match. The other builds the on-call
 * text from the view model's current entries: a formatted count header followed by the entry
 * labels.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using core;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Components;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Dashboard;
using dao;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Dashboard
{
    public partial class DashboardViewDetail : ContentPage, IBasePage
    {
        /// <summary>
        /// Default tile and shortcut sizes, in Xamarin.Forms device-independent units.
        /// </summary>
        private static readonly double def_tuileWidth             = 160;
        private static readonly double def_tuileHeight            = 100;
        private static readonly double def_shortcutWidth          = 330;
        private static readonly double def_shortcutHeight         = 70;
        /// <summary>
        /// Each spacing and margin pair gives the phone value first and the tablet value second; in
        /// every pair the tablet value is the same or larger.
        /// </summary>
        private static readonly (double phone, double tablet) def_gridTuileColSpacing = (20, 30);
        private static readonly (double phone, double tablet) def_gridTuileRowSpacing = (20, 30);
        private static readonly (double phone, double tablet) def_gridTuileBottomUpMargin = (20, 40);
        private static readonly (double phone, double tablet) def_gridTuileLeftRightMargin = (20, 40);
        private static readonly (double phone, double tablet) def_gridShortcutColSpacing = (20, 30);
        private static readonly (double phone, double tablet) def_gridShortcutRowSpacing = (20, 30);

        private void UpdateFavorisRowBackground()
        {
            // Opens only when bookmarks exist and the row is still below its maximum height, so
            // repeated calls while it is open do nothing. The else branch mirrors this for
            // closing.
            if (_currentViewModel.BookMarksDataSource.Count > 0 && favorisRow.Height.Value < FAVORIS_ROW_MAX_HEIGHT)
            {
                if (loadingBar.IsRunning)
                {
                    loadingBar.BackgroundColor = Colors.Azur1;
                    loadingBar.ForegroundColor = Colors.Marine;
                }
                
                // The height grows from its current value over the first half of the 400 ms run,
                // about 200 ms, while the bookmark stack fades in over the whole run. Frames come
                // every 16 ms.
                var animate = new Animation();
                animate.Add(0, 0.5, new Animation(d => favorisRow.Height = new GridLength(d), favorisRow.Height.Value, FAVORIS_ROW_MAX_HEIGHT));
                animate.Add(0, 1, new Animation(v => favorisStackLayout.Opacity = v, 0, 1));
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicIn, (v, c) =>
                {
                    animate = null;
                });
            }
            else if (_currentViewModel.BookMarksDataSource.Count == 0 && favorisRow.Height.Value > 0)
            {
                if (loadingBar.IsRunning)
                {
                    loadingBar.BackgroundColor = Colors.GrisClair3;
                    loadingBar.ForegroundColor = Colors.GrisFonce7;
                }
                
                // Shrinks the row to zero from whatever height it has now, with the same timing as
                // opening.
                var animate = new Animation();
                animate.Add(0, 0.5, new Animation(d => favorisRow.Height = new GridLength(d), favorisRow.Height.Value, 0));
                animate.Add(0, 1, new Animation(v => favorisStackLayout.Opacity = v, 0, 1));
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) =>
                {
                    animate = null;
                });
            }
        }

        private string BuildAstreinteMessage()
        {
            var texteBuilder = new FormattedString();
            // The header count includes null entries, which the loop below skips.
            texteBuilder.Spans.Add(new Span
            {
                Text = string.Format
                (
                    Trad.message_astreinte_dashboard.UpperFirstChar(), 
                    _currentViewModel.AstreintesEnCours.Count
                )
            });
            // nb counts the labels written so far. A colon goes before the first label and a comma
            // before each later one, so entries A and B give header, colon, A, comma, B.
            var nb = 0;
            foreach (var astreinte in _currentViewModel.AstreintesEnCours.Where(astreinte => astreinte != null))
            {
                if (nb == 0)
                    texteBuilder.Spans.Add(new Span { Text = Trad.pct_colon });
                if (nb > 0)
                    texteBuilder.Spans.Add(new Span { Text = ", " });
                texteBuilder.Spans.Add(new Span
                {
                    Text = astreinte?.Libelle?.UpperFirstChar() ?? string.Empty,
                    FontFamily = Fonts.SemiBoldFont,
                    FontSize = Fonts.DefaultTextSize
                });
                nb++;
            }
            // Callers receive a string, not the FormattedString.
            return texteBuilder.ToString();
        }
    }
}

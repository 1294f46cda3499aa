/*
 * Builds the dashboard's tile grid and shortcut grid and sizes them for the device type and screen
 * orientation. The constructor fixes base spacing from (phone, tablet) default pairs. When the
 * view model raises Tuiles, the list of visible tiles is rebuilt on the main thread and
 * ChangeGridsLayouts runs; it also runs on every size allocation. ChangeGridsLayouts builds row
 * and column definitions and publishes them as page resources, then computes spacing (landscape)
 * or restores the constructor values (portrait), then places the views row by row. The page also
 * shows on-call text in astreinteLabel and fades the favoris block as the page scrolls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.ViewForms.Components;
using evrenix.mobility.Touch.ViewModels.Dashboard;

namespace evrenix.mobility.Touch.ViewForms.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardViewDetail : ContentPage, IBasePage
    {
        /// <summary>
        /// Tile spacing and margins resolved once in the constructor: the tablet value as is, or
        /// the phone value scaled for narrow screens. RestorePortraitMode writes them back into the
        /// resources.
        /// </summary>
        private readonly double cur_gridTuileColSpacing;
        private readonly double cur_gridTuileRowSpacing;
        private readonly double cur_gridTuileBottomUpMargin;
        private readonly double cur_gridTuileLeftRightMargin;
        private readonly double cur_tuileWidth;
        private readonly double cur_tuileHeight;

        /// <summary>
        /// Shortcut counterparts of the tile values above, resolved the same way and restored by
        /// RestorePortraitMode.
        /// </summary>
        private readonly double cur_gridShortcutColSpacing;
        private readonly double cur_gridShortcutRowSpacing;
        private readonly double cur_gridShortcutBottomUpMargin;
        private readonly double cur_gridShortcutLeftRightMargin;
        private readonly double cur_shortcutWidth;
        private readonly double cur_shortcutHeight;

        /// <summary>
        /// Views to place, in placement order. The list order decides each view's cell, and the
        /// list count decides how many rows and columns are built.
        /// </summary>
        private readonly IList<View> _allowedTuilesList = new List<View>();
        private readonly IList<View> _allowedShortcutsList = new List<View>();

        /// <summary>
        /// Set from the binding context; OnAppearing does nothing more while it is null.
        /// </summary>
        private DashboardViewModel _currentViewModel;

        /// <summary>
        /// Set to true on disappearing; cleared again on appearing and on the next size allocation.
        /// </summary>
        private bool _isDisappearing = false;

        /// <summary>
        /// Tile and shortcut sizes are the same on every device; only the spacing and margins
        /// depend on the idiom.
        /// </summary>
        public DashboardViewDetail()
        {
            InitializeComponent();

            cur_tuileWidth = def_tuileWidth;
            cur_tuileHeight = def_tuileHeight;
            cur_shortcutWidth = def_shortcutWidth;
            cur_shortcutHeight = def_shortcutHeight;
            // Item2 of each default pair is the tablet value and Item1 the phone value;
            // SetAndComputeSizes later uses the same pairs as clamp bounds.
            if (Device.Idiom.Equals(TargetIdiom.Tablet))
            {
                cur_gridTuileColSpacing = def_gridTuileColSpacing.Item2;
                cur_gridTuileRowSpacing = def_gridTuileRowSpacing.Item2;
                cur_gridTuileBottomUpMargin = def_gridTuileBottomUpMargin.Item2;
                cur_gridTuileLeftRightMargin = def_gridTuileLeftRightMargin.Item2;

                cur_gridShortcutColSpacing = def_gridShortcutColSpacing.Item2;
                cur_gridShortcutRowSpacing = def_gridShortcutRowSpacing.Item2;
                cur_gridShortcutBottomUpMargin = def_gridTuileBottomUpMargin.Item2;
                cur_gridShortcutLeftRightMargin = def_gridTuileLeftRightMargin.Item2;
            }
            else
            {
                // Width divided by density gives the width in device-independent units. For
                // example, 1080 px at density 3 is 360, which is at most 360, so phone spacing
                // shrinks to 85%; 1440 px at density 3 is 480 and keeps 100%.
                var scale = (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density <= 360) ? 0.85 : 1;

                cur_gridTuileColSpacing = def_gridTuileColSpacing.Item1 * scale;
                cur_gridTuileRowSpacing = def_gridTuileRowSpacing.Item1 * scale;
                cur_gridTuileBottomUpMargin = def_gridTuileBottomUpMargin.Item1 * scale;
                cur_gridTuileLeftRightMargin = def_gridTuileLeftRightMargin.Item1 * scale;

                cur_gridShortcutColSpacing = def_gridShortcutColSpacing.Item1 * scale;
                cur_gridShortcutRowSpacing = def_gridShortcutRowSpacing.Item1 * scale;
                cur_gridShortcutBottomUpMargin = def_gridTuileBottomUpMargin.Item1 * scale;
                cur_gridShortcutLeftRightMargin = def_gridTuileLeftRightMargin.Item1 * scale;
            }
        }

        #region Surcharges de méthodes

        /// <summary>
        /// The flag is cleared both before and after the base call, so it reads false once the
        /// appearing logic has run.
        /// </summary>
        protected override void OnAppearing()
        {
            _isDisappearing = false;
            base.OnAppearing();

            _isDisappearing = false;

            if (_currentViewModel == null) return;

            // Re-raising IsBackgroundSynchronizationPerforming makes bindings re-read its current
            // value; the tiles and shortcuts are then reloaded, which is expected to raise Tuiles
            // and rebuild the grids.
            this._currentViewModel.RaisePropertyChange(nameof(this._currentViewModel.IsBackgroundSynchronizationPerforming));
            this._currentViewModel.LoadTuiles();
            this._currentViewModel.LoadShortcuts();
        }

        protected override void OnDisappearing()
        {
            _isDisappearing = true;
            base.OnDisappearing();
        }
        /// <summary>
        /// The binding context must be a non-null DashboardViewModel: the cast fails for any other
        /// type, and a null context fails on the subscription.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            this._currentViewModel = (DashboardViewModel)this.BindingContext;
            this._currentViewModel.PropertyChanged += this.CurrentViewModel_PropertyChanged;
        }

        /// <summary>
        /// Runs off the property change. Tuiles and AstreintesEnCours are awaited inside an async
        /// void handler, so exceptions are not returned to the view model.
        /// </summary>
        private async void CurrentViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_currentViewModel.Tuiles))
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // The list is rebuilt from empty on each notification, so a visible tile is
                    // added once; SetGridTuilesChildren then places it once per entry.
                    _allowedTuilesList.Clear();
                    // Each flag adds its tile in a fixed order: agenda, parc, fournitures,
                    // articles, devis, bon livraisons. With three flags set, those three tiles
                    // fill cells in that order.
                    if (_currentViewModel.AfficherTuileAgendaPlanification) _allowedTuilesList.Add(tuileAgenda);
                    else _allowedTuilesList.Remove(tuileAgenda);

                    if (_currentViewModel.AfficherTuileParc) _allowedTuilesList.Add(tuileParc);
                    else _allowedTuilesList.Remove(tuileParc);

                    if (_currentViewModel.AfficherTuileFourniture) _allowedTuilesList.Add(tuileFournitures);
                    else _allowedTuilesList.Remove(tuileFournitures);

                    if (_currentViewModel.AfficherTuileArticle) _allowedTuilesList.Add(tuileArticles);
                    else _allowedTuilesList.Remove(tuileArticles);

                    if (_currentViewModel.AfficherTuileDevis) _allowedTuilesList.Add(tuileDevis);
                    else _allowedTuilesList.Remove(tuileDevis);

                    if (_currentViewModel.AfficherTuileBonLivraison) _allowedTuilesList.Add(tuileBonLivraisons);
                    else _allowedTuilesList.Remove(tuileBonLivraisons);

                    // The articles tile is removed whatever its flag says and collapsed to zero
                    // height, so it never takes a grid cell.
                    _allowedTuilesList.Remove(tuileArticles);
                    tuileArticles.HeightRequest = 0;

                    // This only shows the label. No branch here hides it when the on-call state
                    // ends.
                    if (this._currentViewModel.AvecAstreinteEnCours) this.astreinteLabel.IsVisible = true;

                    this.ChangeGridsLayouts();
                });
            }
            else if (e.PropertyName == "BookMarksDataSource")
            {
                // A null data source leaves the favoris rows untouched.
                if (_currentViewModel.BookMarksDataSource == null)
                    return;
                MainThread.BeginInvokeOnMainThread(UpdateFavorisRowBackground);
            }
            else if (e.PropertyName == "AstreintesEnCours")
            {
                if (_currentViewModel.AvecAstreinteEnCours)
                {
                    // The message is built on a pool thread, and only the label update is
                    // marshalled back to the main thread.
                    var astreinteTexte = await Task.Run(() => BuildAstreinteMessage());
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        astreinteLabel.FormattedText = astreinteTexte;
                        astreinteLabel.IsVisible = true;
                    });
                }
            }
        }

        /// <summary>
        /// Xamarin.Forms reports -1 for Width and Height before the first layout, so the grids are
        /// rebuilt only once a real size exists.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            //Changement d'affichage mosaique et affichage horizontal
            if (Width > -1 && Height > -1) this.ChangeGridsLayouts();
            // A size allocation clears the flag even when OnAppearing has not run.
            if (this._isDisappearing) this._isDisappearing = false;
        }
        #endregion

        /// <summary>
        /// Order matters: the definitions are built and published first, spacing is then computed
        /// from their counts, and the views are placed last using those column counts.
        /// </summary>
        private void ChangeGridsLayouts()
        {
            // In Xamarin.Essentials, Unknown and Portrait sort below Landscape, so an unknown
            // orientation is treated as portrait.
            var orientation = DeviceDisplay.MainDisplayInfo.Orientation >= DisplayOrientation.Landscape ? DisplayOrientation.Landscape : DisplayOrientation.Portrait;

            var gridLayout = this.DefineGridTuilesLayout(_allowedTuilesList.Count, orientation);
            var gridLayout1 = this.DefineGridShortcutsLayout(_allowedShortcutsList.Count, orientation);
            this.SetAndComputeSizes(orientation, gridLayout, gridLayout1);

            this.SetGridTuilesChildren(_allowedTuilesList, gridLayout);
            this.SetGridShortcutsChildren(_allowedShortcutsList, gridLayout1);
        }

        /// <summary>
        /// Undoes the landscape spacing overrides by writing the constructor values back into the
        /// same resource keys.
        /// </summary>
        private void RestorePortraitMode()
        {
            this.Resources["gridTuileColSpacing"] = this.cur_gridTuileColSpacing;
            this.Resources["gridTuileRowSpacing"] = this.cur_gridTuileRowSpacing;
            this.Resources["gridTuileBottomUpMargin"] = this.cur_gridTuileBottomUpMargin;
            this.Resources["gridTuileLeftRightMargin"] = this.cur_gridTuileLeftRightMargin;

            this.Resources["gridShortcutColSpacing"] = this.cur_gridShortcutColSpacing;
            this.Resources["gridShortcutRowSpacing"] = this.cur_gridShortcutRowSpacing;
            this.Resources["gridShortcutBottomUpMargin"] = this.cur_gridShortcutBottomUpMargin;
            this.Resources["gridShortcutLeftRightMargin"] = this.cur_gridShortcutLeftRightMargin;
        }

        #region Grille de tuiles

        /// <summary>
        /// Returns the (rows, columns) definitions for nbTuiles tiles and publishes them under the
        /// resource keys gridTuileRowDefinition and gridTuileColDefinition.
        /// </summary>
        private (RowDefinitionCollection, ColumnDefinitionCollection) DefineGridTuilesLayout(int nbTuiles, DisplayOrientation orientation)
        {
            RowDefinitionCollection gridTuileRowDefinition = new();
            ColumnDefinitionCollection gridTuileColDefinition = new();

            // With no tiles, empty collections are returned and no resource is written, so the
            // previously published definitions remain.
            if (nbTuiles <= 0) return (gridTuileRowDefinition, gridTuileColDefinition);

            if (orientation.Equals(DisplayOrientation.Landscape))
            {
                gridTuileRowDefinition.Add(new RowDefinition()
                {
                    Height = cur_tuileHeight
                });

                // Landscape uses one row for up to two tiles and two rows for more.
                if (nbTuiles > 2)
                {
                    gridTuileRowDefinition.Add(new RowDefinition()
                    {
                        Height = cur_tuileHeight
                    });
                }

                // Columns are ceil(tiles / rows). For example, 5 tiles gives 2 rows and ceil(2.5)
                // = 3 columns, and 2 tiles gives 1 row and 2 columns.
                for (int i = 0, max = (int)System.Math.Ceiling(((double)nbTuiles) / gridTuileRowDefinition.Count); i < max; i++)
                {
                    gridTuileColDefinition.Add(new ColumnDefinition()
                    {
                        Width = cur_tuileWidth
                    });
                }
            }
            else
            {
                gridTuileColDefinition.Add(new ColumnDefinition()
                {
                    Width = cur_tuileWidth
                });
                gridTuileColDefinition.Add(new ColumnDefinition()
                {
                    Width = cur_tuileWidth
                });

                // Portrait always has two columns and ceil(n / 2) rows. For example, 5 tiles gives
                // 3 rows, with the last row half filled.
                for (int i = 0, max = (int)System.Math.Ceiling(((decimal)nbTuiles) / 2); i < max; i++)
                {
                    gridTuileRowDefinition.Add(new RowDefinition()
                    {
                        Height = cur_tuileHeight
                    });
                }
            }

            // The keys are the local variable names, so renaming those variables changes the
            // resource keys.
            this.Resources[nameof(gridTuileRowDefinition)] = gridTuileRowDefinition;
            this.Resources[nameof(gridTuileColDefinition)] = gridTuileColDefinition;

            return (gridTuileRowDefinition, gridTuileColDefinition);
        }
        #endregion

        #region Grille de racourcis
        /// <summary>
        /// Shortcut columns are Auto width, and rows use the fixed shortcut height. Landscape uses
        /// two columns and ceil(n / 2) rows; for example, 3 shortcuts gives 2 rows.
        /// </summary>
        private (RowDefinitionCollection, ColumnDefinitionCollection) DefineGridShortcutsLayout(int nbShortcuts, DisplayOrientation orientation)
        {
            ColumnDefinitionCollection gridShortcutColDefinition = new();
            RowDefinitionCollection gridShortcutRowDefinition = new();
            if (nbShortcuts <= 0) return (gridShortcutRowDefinition, gridShortcutColDefinition);

            if (orientation.Equals(DisplayOrientation.Landscape))
            {
                gridShortcutColDefinition.Add(new ColumnDefinition()
                {
                    Width = GridLength.Auto
                });
                gridShortcutColDefinition.Add(new ColumnDefinition()
                {
                    Width = GridLength.Auto
                });
                for (int i = 0, max = (int)System.Math.Ceiling(((decimal)nbShortcuts) / gridShortcutColDefinition.Count); i < max; i++)
                {
                    gridShortcutRowDefinition.Add(new RowDefinition()
                    {
                        Height = cur_shortcutHeight
                    });
                }
            }
            else
            {
                gridShortcutColDefinition.Add(new ColumnDefinition()
                {
                    Width = GridLength.Auto
                });

                // Portrait stacks the shortcuts in a single column, one row each.
                for (int i = 0; i < nbShortcuts; i++)
                {
                    gridShortcutRowDefinition.Add(new RowDefinition()
                    {
                        Height = cur_shortcutHeight
                    });
                }
            }

            this.Resources[nameof(gridShortcutRowDefinition)] = gridShortcutRowDefinition;
            this.Resources[nameof(gridShortcutColDefinition)] = gridShortcutColDefinition;

            return (gridShortcutRowDefinition, gridShortcutColDefinition);
        }
        #endregion


        #region Tuiles
        /// <summary>
        /// Place les tuiles de manière à toutes les afficher de gauche à droite et de haut en bas.
        /// </summary>
        private void SetGridTuilesChildren(IList<View> childrenToAdd, (RowDefinitionCollection, ColumnDefinitionCollection) gridLayout)
        {
            // An empty list returns before Clear, so the views already in the grid stay in place.
            if (childrenToAdd == null || childrenToAdd.Count == 0) return;
            this.gridTuiles.Children.Clear();

            int colNum = 0;
            int rowNum = 0;

            foreach (var tuile in childrenToAdd)
            {
                this.gridTuiles.Children.Add(tuile, colNum, rowNum);

                // Fills row-major and wraps after the last column. For example, 3 tiles in 2
                // columns land at (col 0, row 0), (1, 0) and (0, 1).
                if (colNum == gridLayout.Item2.Count - 1)
                {
                    rowNum++;
                    colNum = 0;
                }
                else
                {
                    colNum++;
                }
            }
        }
        #endregion

        #region Raccourcis
        /// <summary>
        /// Same row-major placement as the tile grid, driven by the shortcut column count.
        /// </summary>
        private void SetGridShortcutsChildren(IList<View> childrenToAdd, (RowDefinitionCollection, ColumnDefinitionCollection) gridLayout)
        {
            if (childrenToAdd == null || childrenToAdd.Count == 0) return;
            this.gridShortcuts.Children.Clear();

            int colNum = 0;
            int rowNum = 0;

            foreach (var tuile in childrenToAdd)
            {
                this.gridShortcuts.Children.Add(tuile, colNum, rowNum);

                if (colNum == gridLayout.Item2.Count - 1)
                {
                    rowNum++;
                    colNum = 0;
                }
                else
                {
                    colNum++;
                }
            }
        }
        #endregion

        /// <summary>
        /// Landscape sets computed spacing and the shortcut width in the resources; portrait
        /// restores the constructor values.
        /// </summary>
        private void SetAndComputeSizes(DisplayOrientation orientation, (RowDefinitionCollection, ColumnDefinitionCollection) gridTuileLayout, (RowDefinitionCollection, ColumnDefinitionCollection) gridShortcutLayout)
        {
            var _xTuiles = gridTuileLayout.Item2.Count;
            var _yTuiles = gridTuileLayout.Item1.Count;
            var _xShortcuts = gridShortcutLayout.Item2.Count;

            // If either grid has no columns or rows (no tiles or no shortcuts), nothing is set,
            // and tile spacing keeps its previous values.
            if (_xTuiles == 0 || _yTuiles == 0 || _xShortcuts == 0) return;

            if (orientation.Equals(DisplayOrientation.Landscape))
            {
                // On a phone both spacings are fixed at 20. Otherwise the gap per column is the
                // spare part of 80% of the page width. For example, Width 1000, 3 columns and tile
                // width 200 give (800 - 600) / 3 ≈ 66.7, and the height spacing is 0.8 × 66.7 ≈
                // 53.3.
                double remainingWidthSpacing = Device.Idiom.Equals(TargetIdiom.Phone) ? 20 : System.Math.Abs(((base.Width * 0.8) - (_xTuiles * cur_tuileWidth)) / _xTuiles);
                double remainingHeightSpacing = Device.Idiom.Equals(TargetIdiom.Phone) ? 20 : System.Math.Abs(remainingWidthSpacing * 0.8);

                double computedShortcutWidth = cur_shortcutWidth;
                // The shortcut width spans several tiles: 2 tiles plus one gap for 4 columns, 1.5
                // tiles plus one gap for 3 columns, and the default width for any other count.
                switch (_xTuiles)
                {
                    case 4:
                        computedShortcutWidth = cur_tuileWidth * 2 + remainingWidthSpacing;
                        break;
                    case 3:
                        computedShortcutWidth = cur_tuileWidth * 1.5 + remainingWidthSpacing;
                        break;
                }

                this.Resources["shorcutWidth"] = computedShortcutWidth;

                // The value is cast to int before dividing by an int count, so the division
                // truncates. For example, (800 - 733.3) becomes 66, and 66 / 2 gives 33. The
                // result is stored as an int.
                this.Resources["gridShortcutColSpacing"] = System.Math.Abs((int)((base.Width * 0.8) - (_xShortcuts * computedShortcutWidth)) / _xShortcuts);
                // Each computed spacing is clamped between the phone value (Item1) and the tablet
                // value (Item2); Math.Clamp throws if Item1 is greater than Item2.
                this.Resources["gridShortcutRowSpacing"] = System.Math.Clamp(remainingHeightSpacing, def_gridShortcutRowSpacing.Item1, def_gridShortcutRowSpacing.Item2);

                this.Resources["gridTuileColSpacing"] = System.Math.Clamp(remainingWidthSpacing, def_gridTuileColSpacing.Item1, def_gridTuileColSpacing.Item2);
                this.Resources["gridTuileRowSpacing"] = System.Math.Clamp(remainingHeightSpacing, def_gridTuileRowSpacing.Item1, def_gridTuileRowSpacing.Item2);
            }
            else
            {
                RestorePortraitMode();
            }

            // Like the Tuiles handler, this only ever makes the label visible.
            if (this._currentViewModel.AvecAstreinteEnCours) this.astreinteLabel.IsVisible = true;
        }


        /// <summary>
        /// Lets callers outside the page rerun the appearing logic without a navigation event.
        /// </summary>
        public void ApplyOnAppearing()
        {
            this.OnAppearing();
        }


        /// <summary>
        /// The scroll distance over which the favoris block fades out and its rows shrink to
        /// nothing.
        /// </summary>
        private const double FAVORIS_ROW_MAX_HEIGHT = 140;
        private const double FAVORIS_ROW_MIN_HEIGHT = 0;


        private void ScrollViewParallax_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Scroll offset as a fraction of 140, rounded to four decimals. For example, ScrollY
            // 70 gives 0.5.
            var actualScrollY = Math.Round(ScrollViewParallax.ScrollY / FAVORIS_ROW_MAX_HEIGHT, 4);
            // Remaining row height, never below zero. For example, ScrollY 70 leaves 70, and
            // ScrollY 200 leaves 0.
            var actualRowMinSize = Math.Max(FAVORIS_ROW_MIN_HEIGHT, FAVORIS_ROW_MAX_HEIGHT - ScrollViewParallax.ScrollY);

            // Opacity is 1 - fraction, clamped to [0, 1]. A negative overscroll such as -20 gives
            // a fraction of about -0.14, which still yields full opacity.
            var t = Math.Max(0, Math.Min(1 - actualScrollY, 1));
            favorisStackLayout.Opacity = Math.Min(1, Math.Max(0, t));

            // Each StackLayout row scales by its remaining height over 140, clamped to [0, 1]. For
            // example, ScrollY 70 gives scale 0.5.
            foreach (var row in favorisStackLayout.Children.OfType<StackLayout>()) row.Scale = Math.Min(1, Math.Max(0, actualRowMinSize / FAVORIS_ROW_MAX_HEIGHT));
        }
    }
}

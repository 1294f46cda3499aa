/*
 * Code-behind for a tabbed page that shows one parc record held by a FicheParcViewModel, reusing
 * whichever instance arrives as binding context. Each time the page appears it closes its menus,
 * subscribes to messages, refreshes the entity, runs the view model's load commands and lays out a
 * parallax header. The header height comes from OnSizeAllocated, and whether a file image is shown
 * comes from the image's Source changes. InitParallax and the scroll handler both use these two
 * values. Menu buttons only flip visibility flags on the view model.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using core;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.UIKit.Dialogs;
using tools;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {
        /// <summary>
        /// Default instance used until a binding context of the right type replaces it.
        /// </summary>
        private FicheParcViewModel currentViewModel = new FicheParcViewModel();
        /// <summary>
        /// Started in the constructor and stopped in OnAppearing. It is never reset, so every later
        /// appearance reuses the first measured time as the Android delay in LoadData.
        /// </summary>
        Stopwatch watch = new Stopwatch();
        /// <summary>
        /// True once the header image's source is a FileImageSource with a non-null File.
        /// </summary>
        bool _hasImage = false;
        /// <summary>
        /// Last measured height of the content stack, added to the header height to size the
        /// container.
        /// </summary>
        double contentHeight = 0;
        /// <summary>
        /// Largest header height, 60% of the height left above the tabs in landscape and 30% in
        /// portrait.
        /// </summary>
        double _imageParcMaxSize = 0;

        public FicheParcView()
		{
            // A failure while loading the XAML is logged instead of being thrown.
            try
            {
                watch.Start();
                InitializeComponent();
            }
            catch (Exception e)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(FicheParcView) + "/Constructor", e.Message, e);
			}

            SetTabColors();
            // Both action menus render their items with the same template factory.
            BindableLayout.SetItemTemplate(menuPhoto, new DataTemplate(LoadActionItemTemplate));
            BindableLayout.SetItemTemplate(menuPlus, new DataTemplate(LoadActionItemTemplate));
        }
        
        
        private void Expander_Tapped(object sender, EventArgs e)
        {
            // Expects the header to be a Frame whose first child is a Grid ending in a Label, the
            // icon that turns 180 degrees when expanded and back to 0 when collapsed, over 250 ms.
            Frame header = ((Expander)sender).Header as Frame;
            Label icone = ((Grid)header.GetChildren().First()).Children.Last() as Label;
            if (icone != null)
            {
                if (!((Expander)sender).IsExpanded)
                {
                    icone.RotateTo(0, 250, null);
                }
                else
                {
                    icone.RotateTo(180, 250, null);
                }
            }
            
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other kind of binding context leaves the previous view model in place.
            if (this.BindingContext != null && this.BindingContext is FicheParcViewModel)
            {
                this.currentViewModel = (FicheParcViewModel)this.BindingContext;
            }
        }

        private void SetTabColors()
        {
            // Android uses white and Marine for selected and unselected tabs, and other platforms
            // use Azur1 and GrisFonce9.
            this.SelectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.White : Colors.Azur1;
            this.UnselectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.Marine : Colors.GrisFonce9;
        }

        protected override async void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            string propertyChanged = propertyName;
            switch (propertyChanged)
            {
                case nameof(evrenix.mobility.Touch.ViewModels.Parc.FicheParcViewModel.ContextualMenuIsOpen):
                    break;
                case nameof(evrenix.mobility.Touch.ViewModels.Parc.FicheParcViewModel.EditModeIsOpen):
                    break;
                case nameof(evrenix.mobility.Touch.ViewModels.Parc.FicheParcViewModel.FormEditParcAccueilActive):
                    break;
                case nameof(evrenix.mobility.Touch.ViewModels.Parc.FicheParcViewModel.FormEditAccesActive):
                    break;
                case nameof(evrenix.mobility.Touch.ViewModels.Parc.FicheParcViewModel.FormEditContactsActive):
                    break;
                case nameof(evrenix.mobility.Touch.ViewModels.Parc.FicheParcViewModel.FormEditConsignesActive):
                    break;
                case nameof(evrenix.mobility.Touch.ViewModels.Parc.FicheParcViewModel.FormEditHorairesActive):
                    break;
            }

            base.OnPropertyChanged(propertyName);
            

        }

        /// <summary>
        /// The menus are closed before messages are subscribed. The stopwatch is then stopped, so
        /// LoadData reads a fixed elapsed time.
        /// </summary>
        protected override async void OnAppearing()
		{
            base.OnAppearing();
            if (this.currentViewModel != null)
            {
                this.currentViewModel.MenuVisible = false;
                this.currentViewModel.ContextualMenuIsOpen = false;
                this.currentViewModel.MessageSubscribe();

                watch.Stop();
                this.currentViewModel.RefreshFactoryEntity();
                LoadData();
                InitParallax();
            }

        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Square sizes count as portrait.
            bool isLandscape = width > height;
                      
            if(content != null)
            {
                var isTablet = Device.Idiom.Equals(TargetIdiom.Tablet);
                // Tablets get 30 on the sides and top and 10 at the bottom, and other idioms get
                // 10 all round.
                content.Padding = isTablet ? new Thickness(30, 30, 30, 10) : new Thickness(10);
            }
            

            // Example: height 800 with TabHeight 50 leaves 750, so portrait gives a header of 225
            // and landscape gives 450.
            height -= TabHeight;

            _imageParcMaxSize = isLandscape ? height * .60 : height * .30;

            // The layout is redone for the new size.
            InitParallax();
        }


        private async void LoadData()
        {

            // The first three loads run before the Android-only delay, and the rest run after it.
            currentViewModel.LoadBlocParcCommand.Execute(null);
            currentViewModel.LoadConsignesCommand.Execute(null);
            currentViewModel.LoadContactsCommand.Execute(null);
            if (Device.RuntimePlatform.Equals("Android"))
            {
                // Waits as long as the time measured from the constructor to the first appearance.
                await Task.Delay(Convert.ToInt32(watch.ElapsedMilliseconds));
            }
            currentViewModel.LoadImageParcCommand.Execute(null);
            currentViewModel.LoadMarcheArretCommand.Execute(null);
            currentViewModel.LoadBlocAdresseCommand.Execute(null);
            currentViewModel.LoadMenuBoutonsContextuelsCommand.Execute(null);
            currentViewModel.LoadRecapButtonsCommand.Execute(null);
           
            currentViewModel.LoadContractCommand.Execute(null);
            currentViewModel.LoadArticleCommand.Execute(null);

        }


        private void OnOpenMenu(object sender, EventArgs e)
        {
            // The menu cannot be toggled while the edit form is the current tab.
            if(this.CurrentPage is FormEditParcView)
            {
                return;
            }

            this.currentViewModel.MenuVisible = !this.currentViewModel.MenuVisible;
            // Bindings to MenuIsOpen are told of the change after the flag flips.
            this.currentViewModel.RaisePropertyChange(nameof(FicheParcViewModel.MenuIsOpen));
        }

     
        private void OnCloseContextualMenu(object sender, FocusEventArgs e)
        {
            currentViewModel.HideMenu();
        }


        private void OnCloseContextualMenu(object sender, EventArgs e)
        {
            // The cast picks the FocusEventArgs overload instead of calling this method again.
            OnCloseContextualMenu(null, (FocusEventArgs)null);
        }

        private void OnOpenContextualMenu(object sender, EventArgs e)
        {
            // Opening or closing the contextual menu always hides the main menu.
            this.currentViewModel.ContextualMenuIsOpen = !this.currentViewModel.ContextualMenuIsOpen;
            this.currentViewModel.MenuVisible = false;
            this.currentViewModel.RaisePropertyChange(nameof(FicheParcViewModel.MenuIsOpen));
        }

        private void OnMenuClicked(object sender, EventArgs e)
        {
            var button = (ImageButton)sender;
            // The button's ClassId tells which menu was tapped. Any other value does nothing.
            var itemCliked = button?.ClassId;
            if (itemCliked == "menuPhoto")
            {
                currentViewModel.MenuPhotoIsOpen = !currentViewModel.MenuPhotoIsOpen;
            }
            else if (itemCliked == "menuPlus")
            {
                // While IsParcCreationVisible is true, an error toast is shown and the plus menu
                // stays closed.
                if(currentViewModel.IsParcCreationVisible)
                {
                    Toast.Show(Toast.EBadge.Error, Cultures.Trad.equipement_non_reference_synchro_necessaire.UpperFirstChar());
                }
                else
                {
                    currentViewModel.MenuPlusIsOpen = !currentViewModel.MenuPlusIsOpen;
                    // Opening the plus menu closes the photo menu, but the photo menu does not
                    // close the plus menu.
                    if (currentViewModel.MenuPhotoIsOpen) currentViewModel.MenuPhotoIsOpen = false;

                }
            }
        }

        private void OnCloseMenu(object sender, FocusEventArgs e)
        {
            currentViewModel.HideMenu();
        }

        private void OnCloseMenu(object sender, EventArgs e)
        {
            currentViewModel.HideMenu();

        }

        private async void InitParallax()
        {
            
            try
            {
                // Three layouts: a full image header, a 40-unit strip when there is no image but
                // version and registration allow it, or no header at all.
                bool shouldMove = (currentViewModel.IsVersionBOSuffisante && currentViewModel.IsRegistrationAllowed) || _hasImage;
                if (shouldMove)
                {
                    if (_hasImage)
                    {
                        // The header is 5 units taller than the content offset, so the two
                        // overlap. The height of -1 on the content is AbsoluteLayout's autosize
                        // value.
                        AbsoluteLayout.SetLayoutBounds(ImageParcParallaxLayout, new Xamarin.Forms.Rectangle(0, 0, 1,
                                                   _imageParcMaxSize + 5));

                        AbsoluteLayout.SetLayoutBounds(ContentParallaxLayout, new Xamarin.Forms.Rectangle(0, _imageParcMaxSize, 1,
                                           -1));

                    }
                    else
                    {
                        // Content starts at 32, inside the 40-unit strip.
                        AbsoluteLayout.SetLayoutBounds(ImageParcParallaxLayout, new Xamarin.Forms.Rectangle(0, 0, 1,
                                                   40));

                        AbsoluteLayout.SetLayoutBounds(ContentParallaxLayout, new Xamarin.Forms.Rectangle(0, 32, 1,
                                           -1));
                    }
                }
                else { 
                    // With the header collapsed to zero, the scroll view is brought back to the
                    // top with an animation.
                    AbsoluteLayout.SetLayoutBounds(ImageParcParallaxLayout, new Xamarin.Forms.Rectangle(0, 0, 1,
                                                    0));
                    AbsoluteLayout.SetLayoutBounds(ContentParallaxLayout, new Xamarin.Forms.Rectangle(0, 0, 1,
                                                -1));
                    await ScrollViewParallax.ScrollToAsync(0, 0, true);
                }

            }
            catch (Exception ex)
            {
                // Layout failures are logged as warnings and the current bounds are kept.
                Diagnostic.Log(Diagnostic.ELevelLog.Warning, nameof(InitParallax), ex.Message, ex);
            }
        }

        void OnContentSizeChanged(object sender, EventArgs e)
        {
            contentHeight = ((StackLayout)sender).Height;
            // The container is made tall enough to scroll over both the header and the content.
            ContainerLayout.HeightRequest = contentHeight + ImageParcParallaxLayout.Height;
        }

        void ScrollViewParallax_Scrolled(object sender, ScrolledEventArgs e)
        {
            var newHeight = contentHeight + ImageParcParallaxLayout.Height;

            // The height request is only written when it differs, so a scroll event does not set
            // the same height again.
            if (ContainerLayout.Height != newHeight)
            {
                ContainerLayout.HeightRequest = newHeight;
            }

            // ScrollY is clamped to 0..max before dividing, then 0.1 is subtracted. Example: with
            // a max of 225, ScrollY 112.5 gives 0.4 and moves the image up 40. Scrolling 225 or
            // more gives 0.9, a move of 90.
            var progress = (Math.Max(0, Math.Min(ScrollViewParallax.ScrollY, _imageParcMaxSize)) / _imageParcMaxSize) - 0.1;
            // Small or negative progress clamps to 0, so the first tenth of the range does not
            // move the header.
            var alpha = Math.Min(1.0, Math.Max(0.0, progress));
                       

            if (_hasImage)
            {
                // With no image, the overlay moves instead of the image.
                this.ImageParcParallax.TranslationY = -alpha * 100;
            }
            else
            {
                this.OverlayImageParcParallax.TranslationY = -alpha * 100;
            }
            // A negative ScrollY enlarges the image. Example: ScrollY -22.5 with a max of 225
            // gives a scale of 1.2.
            this.ImageParcParallax.Scale = ScrollViewParallax.ScrollY < 0 ? 1 - (ScrollViewParallax.ScrollY / _imageParcMaxSize) * 2 : 1;
        }

        void ImageParcParallax_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Source matter here.
            if (e.PropertyName == "Source")
            {
                var newImage = sender as Image;
                if (newImage.Source != null) {
                    try
                    {
                        // A source that is not a file image makes the cast throw. The error is
                        // logged and _hasImage keeps its previous value.
                        _hasImage = ((FileImageSource)newImage.Source)?.File != null;
                        InitParallax();
                    }
                    catch (Exception ex)
                    {
                        Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(ImageParcParallax_PropertyChanged), ex.Message, ex);
                    }
                }
            }
        }

        public void ApplyOnAppearing()
        {
            // Lets code holding the page as an IBasePage run the same appearing steps again.
            OnAppearing();
        }
    }
    
}

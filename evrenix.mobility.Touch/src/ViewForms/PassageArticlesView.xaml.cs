using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine;
using Acr.UserDialogs;
using evrenix.mobility.Touch.ViewModels;
using Plugin.NFC;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Xamarin.Forms.PancakeView;
using System.Net.Http;
using Xamarin.CommunityToolkit.Extensions;
using Rg.Plugins.Popup.Services;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// Ecran saisie article pour interventions et assistance
    /// </summary>
    public partial class PassageArticlesView : ContentPage, IBasePage
    {
        SearchRoomArticlesViewModel vm;

        public PassageArticlesView()
        {
            InitializeComponent();
            vm = new SearchRoomArticlesViewModel(this.Navigation, isCalledFromNfc: false);
            BindingContext = vm;
            MessagingCenter.Subscribe<App>(this, AppEvents.ScrollTopEventKey, (sender) =>
            {
                App.ActiveThreadSafePage?.ChangeToScanMode();
                App.ActiveThreadSafePage?.TurnScanON();
            });
            MessagingCenter.Subscribe<App>(this, AppEvents.BackEventKey, async (sender) =>
            {
                if(App.NewNfcScannedCode != null && App.NewNfcScannedCode.NfcTag != null && App.NewNfcScannedCode.NfcTag.TagInfo != null && App.NewNfcScannedCode.NfcTag.TagInfo.Identifier != null)
                {
                    App.NewNfcScannedCode.AlreadyUsed = false;
                    this.OnNfcControl(App.NewNfcScannedCode);
                }
                else
                {
                    await vm.Navigation.PopToRootAsync();
                }
           });

            MessagingCenter.Subscribe<App>(this, AppEvents.FocusSearchKey, async (sender) =>
            {
                await Task.Delay(300);
                EntrySearch.Focus();
            });
            MessagingCenter.Subscribe<App, bool>(this, "CENTER_IMAGE", (sender, isLandscape) =>
            {
                if(isLandscape)
                {
                    FramePicture.Content = new Image { Source = "RoomLandscape" };
                }
                else
                {
                    FramePicture.Content = new Image { Source = "Room" };
                    var recPhoto = new RectangleGeometry();
                    recPhoto.Rect = new Rect(0, 0, 180, 180);
                    FramePicture.Clip = recPhoto;
                }
            });
            MessagingCenter.Subscribe<App, ZenriVanNfc>(this, AppEvents.NfcControlKey, (sender, zenriVan) => {
                this.OnNfcControl(zenriVan);
            });
            App.NewScannedCode = null;
            MessagingCenter.Unsubscribe<App>(this, AppEvents.CloseCameraKey);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.ActiveSearchPage = vm;
            if(BindingContext is SearchRoomArticlesViewModel)
            {
                if (App.NewScannedLocSchematic != null)
                {
                    vm.OnNfcControl(App.NewScannedLocSchematic);
                    vm.InitCodeButton = false;

                    LayoutRoomPicture.IsVisible = false;
                    PageGrid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Absolute);
                }
            }

            if (vm.ConstructBarCodeMapping == null || vm.ConstructBarCodeMapping.Count() < 1)
            {
                _ = vm.UtilisateurPersonalization();
            }
        }

        public void ChangeToScanMode()
        {
            ScanningCircle.Scan();
            ToolbarItemSearchButton.IconImageSource = "ic_camera_gray.png";
            NewScanCommand.Execute(null);
        }

        public void TurnScanON()
        {
            CameraView.TorchOn = true;
        }

        public bool WithSchematic
        {
            get
            {
                return App.ModuleEnCours.LesParametres.ExisteParametre(ParametreType.NomZoneCommune, ParametreType.NomZoneTopologique);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (!vm.BarCodeResults.IsNullOrEmpty())
            {
                if (EntrySearch.IsFocused)
                {
                    PopUtilConfirm(Localizer.GetTradMsg("Attention"), Localizer.GetTradMsg("Êtes-vous sûr de bien vouloir quitter l'écran de saisie rapide des articles ?"), confirm =>
                    {
                        if (confirm)
                        {
                            CancelCommand.Execute(null);
                        }
                    });
                }
                else
                {
                    PopUtilConfirm(Localizer.GetTradMsg("Attention"), Localizer.GetTradMsg("Êtes-vous sûr de bien vouloir quitter l'écran de saisie rapide des articles ?\r\nVous n'avez pas validé vos saisies."), confirm =>
                    {
                        if (confirm)
                        {
                            CancelCommand.Execute(null);
                        }
                    });
                }
            }
            else
            {
                CancelCommand.Execute(null);
            }
            return true;
        }

        public void OnNfcControl(ZenriVanNfc zenriVan)
        {
            if (vm.BarCodeResults.IsNullOrEmpty())
            {
                if (vm != null)
                {
                    if (vm.IsScanVisible)
                    {
                        vm.OnNfcControl(zenriVan);  
                    }
                    else
                    {
                        UtilNfcControl(zenriVan, CAD_UTILISATION_NFC.MODIF_ARTICLE);
                    }
                }
            }
            else
            {
                PopUtilConfirm(Localizer.GetTradMsg("Attention"), Localizer.GetTradMsg("Êtes-vous sûr de bien vouloir quitter l'écran de saisie en cours ?\r\nVous n'avez pas validé vos saisies."), confirm =>
                {
                    if (confirm)
                    {
                        UtilNfcControl(zenriVan, CAD_UTILISATION_NFC.MODIF_ARTICLE);
                    }
                });
            }
        }

        public void OnBarcode(string code, string symbo_type)
        {
            if (!code.IsNullOrEmpty())
            {
                vm.NumSearch = code;
                vm.BarCodeCmd.Execute(null);
                if (CameraView != null && CameraView.IsTorchOn)
                    CameraView.TorchOn = false;
            }
        }

        public void OnBackHome()
        {
        }

        public void OnMiseEnVeille()
        {
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Unsubscribe<App, bool>(this, "CENTER_IMAGE");
            MessagingCenter.Unsubscribe<App>(this, AppEvents.ScrollTopEventKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.BackEventKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.FocusSearchKey);
            CameraView = null;
        }

        public void OnDisappear(NavigatedFromEventArgs e)
        {
            MessagingCenter.Unsubscribe<App, bool>(this, "CENTER_IMAGE");
            MessagingCenter.Unsubscribe<App>(this, AppEvents.ScrollTopEventKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.BackEventKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.FocusSearchKey);
#if !NET6_0
            CameraView = null;
#endif
        }

        public void OnDisappear(NavigatedToEventArgs e)
        {
            MessagingCenter.Unsubscribe<App, bool>(this, "CENTER_IMAGE");
            MessagingCenter.Unsubscribe<App>(this, AppEvents.ScrollTopEventKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.BackEventKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.FocusSearchKey);
#if !NET6_0
            CameraView = null;
#endif
        }

        #region Events


        private void PageGrid_SizeChanged(object sender, System.EventArgs e)
        {
            var width = PageGrid.Width;
            if (width > 0)
            {
                LayoutRoomPicture.IsVisible = true;
                var arrondi = Math.Round(width * 0.25);
                FramePicture.WidthRequest = arrondi;
                FramePicture.HeightRequest = arrondi;
                PageGrid.ColumnDefinitions[0].Width = new GridLength(arrondi, GridUnitType.Absolute);
            }
            else
            {
                LayoutRoomPicture.IsVisible = false;
                PageGrid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Absolute);
            }
        }

        #endregion
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}

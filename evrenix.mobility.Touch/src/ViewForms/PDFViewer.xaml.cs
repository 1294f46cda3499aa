/*
 * Shows a PDF held by the view model and lets a client and a technician draw signatures on an
 * overlay pad, which the view model then applies to the PDF. OnBindingContextChanged captures the
 * view model, and OnAppearing loads the PDF when no file is set yet. Each sign button passes a
 * mode to PrepareSignCommand and switches to the pad. Validation reads the drawn image, asks the
 * view model to sign, then returns to the PDF. The sign and close buttons are then recomputed from
 * the ModeCaptured flags.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Engine;
using static data.Enums;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PDFViewerView : ContentPage
    {
        /// <summary>
        /// When set, this stream is used instead of the pad image during validation. It is reset to
        /// null only when validation reaches the end of its handler.
        /// </summary>
        Stream _bitmapSignataire = null;
        #region Constructor
        private PDFViewerViewModel currentViewModel = null;
        public PDFViewerView()
        {
            InitializeComponent();
            Title = core.AppManagerAccess.Manager.ApplicationName;
            signatureView.IsVisible = false;
            bottomInset.HeightRequest = App.SafeAreas.SafeInsets.Bottom;
        }
        #endregion
        #region Override

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of another type leaves the previously captured view model in
            // place.
            if (BindingContext != null && BindingContext is PDFViewerViewModel)
            {
                currentViewModel = (PDFViewerViewModel)BindingContext;
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loading runs only while PdfFile is empty, so reappearing after a load does not
            // reload the document.
            if (currentViewModel != null && string.IsNullOrEmpty(currentViewModel.PdfFile))
            {
                currentViewModel.IsLoading = true;
                await currentViewModel.LoadPDF(true);
                currentViewModel.IsLoading = false;
                if (!currentViewModel.IsRapportDevis)
                {
                    // ModeCaptured is tested bit by bit: a sign button stays visible until its
                    // flag is captured. For example, if the Technicien bit is set,
                    // BtnSignerTechnicien hides and the close-after-sign button shows.
                    BtnSignerTechnicien.IsVisible = (currentViewModel.ModeCaptured & EModeSignature.Technicien) != EModeSignature.Technicien;
                    BtnCloseAfterSignerTechnicien.IsVisible = !BtnSignerTechnicien.IsVisible;
                    BtnSignerClient.IsVisible = (currentViewModel.ModeCaptured & EModeSignature.Client) != EModeSignature.Client;
                }
            }
        }
        #endregion
        #region Event

        private void BtnDevisAccepter_Clicked(object sender, EventArgs e)
        {
            BtnDevisAccepter.IsVisible = false;
            BtnDevisAnnuler.IsVisible = false;
            // The mode is set here directly, as well as passed to the command, so the client-only
            // check in validation applies to this path.
            currentViewModel.CurrentModeSignature = EModeSignature.Client;
            currentViewModel.PrepareSignCommand.Execute(EModeSignature.Client);
            ShowSignArea();
        }

        private void BtnSignerClient_Clicked(object sender, EventArgs e)
        {
            currentViewModel.PrepareSignCommand.Execute(EModeSignature.Client);
            ShowSignArea();
        }

        private void BtnSignerTechnicien_Clicked(object sender, EventArgs e)
        {
            currentViewModel.PrepareSignCommand.Execute(EModeSignature.Technicien);
            ShowSignArea();
        }

        private async void BtnValiderSignature_Clicked(object sender, EventArgs e)
        {
            Stream bitmap = _bitmapSignataire ?? await GetSignature();
            // Only a client signature is mandatory. A technician can validate an empty pad, which
            // skips signing and just returns to the PDF.
            if (currentViewModel.CurrentModeSignature == EModeSignature.Client && bitmap == null)
            {
                Toast.Show(Toast.EBadge.Error, $"{Trad.signature_required.UpperFirstChar()}");
                return;
            }
            if (bitmap != null && !string.IsNullOrEmpty(currentViewModel.PdfFile))
            {
                // If signing fails, the pad stays shown and the handler exits before the state
                // reset at its end.
                if (!await currentViewModel.SignPDF(bitmap))
                    return;
            }
            
            ShowPdfArea();
            // The sign buttons are brought back only while at least one of the two signatures is
            // still missing.
            if (currentViewModel.ModeCaptured != EModeSignature.Both && !currentViewModel.IsRapportDevis)
            {
                BtnsSigner.IsVisible = true;
                BtnSignerClient.IsVisible = (currentViewModel.ModeCaptured & EModeSignature.Client) != EModeSignature.Client;
                BtnSignerTechnicien.IsVisible = (currentViewModel.ModeCaptured & EModeSignature.Technicien) != EModeSignature.Technicien;
                BtnCloseAfterSignerTechnicien.IsVisible = !BtnSignerTechnicien.IsVisible;
            }
            _bitmapSignataire = null;
        }
        #endregion
        #region UI

        private void ShowSignArea()
        {
            GridDevis.IsVisible = false;
            BtnsSigner.IsVisible = false;
            pdfViewerControl.IsEnabled = false;
            contentViewValiderSignature.IsVisible = true;
            signatureView.IsVisible = true;
            // The pad is made translucent so the PDF stays visible beneath it, and the viewer is
            // disabled so strokes reach the pad.
            signatureView.Opacity = 0.4f;
            signatureView.Focus();
        }
        private void ShowPdfArea()
        {
            pdfViewerControl.IsEnabled = true;
            contentViewValiderSignature.IsVisible = false;
            signatureView.IsVisible = false;
            // The pad is cleared so the next signer starts from a blank surface.
            signatureView.Clear();
            if (!currentViewModel.IsRapportDevis)
            {
                BtnSignerTechnicien.IsVisible = (currentViewModel.ModeCaptured & EModeSignature.Technicien) != EModeSignature.Technicien;
                BtnCloseAfterSignerTechnicien.IsVisible = !BtnSignerTechnicien.IsVisible;
                BtnSignerClient.IsVisible = (currentViewModel.ModeCaptured & EModeSignature.Client) != EModeSignature.Client;
            }
            // These thresholds compare EModeSignature values with >=, so they depend on the enum's
            // numeric order. When several report flags are true, the last matching check decides.
            if (currentViewModel.IsRapportDevis)
                contentViewFermer.IsVisible = currentViewModel.ModeCaptured >= EModeSignature.Technicien;
            if (currentViewModel.IsRapportIntervention)
                contentViewFermer.IsVisible = currentViewModel.ModeCaptured >= EModeSignature.Both;
            if (currentViewModel.IsRapportReleve)
                contentViewFermer.IsVisible = currentViewModel.ModeCaptured >= EModeSignature.Client;
            if (contentViewFermer.IsVisible)
                contentViewBack.IsVisible = false;
        }
        #endregion
        #region Methode

        private async Task<Stream> GetSignature()
        {
            // The image width is a quarter of the main display width in pixels. For example, a
            // 1080-pixel-wide display gives 270.
            var width = (float)(DeviceDisplay.MainDisplayInfo.Width / 4);
            return await signatureView.GetImageStreamAsync(SignatureImageFormat.Png, new ImageConstructionSettings()
            {
                DesiredSizeOrScale = new SizeOrScale(width, SizeOrScaleType.Size, true),
            });
        }

        #endregion
    }
}

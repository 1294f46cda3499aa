/*
 * Drives a PDF signing screen for an intervention, a readings report or a quote. Init copies a
 * .dotx template to a "_copy" file, and signatures are written into that copy. LoadPDF merges the
 * copy with the entity into a PDF, or uses a non-template file as it is, and exposes the result as
 * an in-memory stream. PrepareSignCommand sets the signing role and signer name. SignPDF then
 * stamps the annotated signature into the template and reloads the PDF. Close passes a signed
 * result to the callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Popup;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using core;
using dao;
using static data.Enums;
using static engine.Sync;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using static evrenix.mobility.UIKit.Dialogs.Toast;
using static tools.Diagnostic;
using static tools.Tools;
using File = tools.Tools.File;

namespace evrenix.mobility.Touch.ViewModels
{
	public class PDFViewerViewModel : ViewModelBase
	{
		private Stream m_pdfDocumentStream;
		private bool DefaultTemplate { get; set; }
		private List<string> HiddenProperties { get; set; }
		/// <summary>
		/// Name proposed to a client signer, taken from Init's defaultSignUser.
		/// </summary>
		private string _defaultNomSignataire { get; set; }
		private string _nomSignataire = string.Empty;

		public dao.Intervention Intervention { get; set; }
		public RapportReleveModel RapportReleve { get; set; }
		public dao.Devis Devis { get; set; }

		/// <summary>
		/// Init casts its entity to each of the three types, so these flags tell which cast
		/// succeeded and select the merge and signing rules.
		/// </summary>
		public bool IsRapportDevis => Devis != null;

		public bool IsRapportIntervention => Intervention != null;

		public bool IsRapportReleve => RapportReleve != null;

		/// <summary>
		/// Starts as Init's modeSignature and gains each completed signing mode through |= in
		/// SignPDF. It is passed to the callback on Close.
		/// </summary>
		public EModeSignature ModeCaptured { get; set; } = EModeSignature.RIEN;

		public SignatureCapturedDelegate SignatureCaptured { get; set; }

		public string FilePath { get; set; }
		public string FileName { get; set; }
		public string  PdfFile { get; private set; }

		public string NomSignataire { 
			get
			{
				return _nomSignataire;
			}
			set
			{
				SetProperty(ref _nomSignataire, value);
			}
		}
		public bool Signed { get; set; }
		public bool SignedTechnicien { get; set; }
		public bool SignedClient { get; set; }
		public byte[] Signature { get; set; }
		public EModeSignature CurrentModeSignature { get; set; }

		public Stream PdfDocumentStream
        {
			get
            {
				return m_pdfDocumentStream;
            }
			set
            {
				SetProperty(ref m_pdfDocumentStream, value);
            }
        }
		public ICommand CloseCommand { get; private set; }

		public ICommand PrepareSignCommand { get; private set; }

		public ICommand SignCommand { get; private set; }

		public PDFViewerViewModel()
        {
			CloseCommand = new Command(Close);
			PrepareSignCommand = new Command<EModeSignature>((EModeSignature modeSignature) =>
            {
				CurrentModeSignature = modeSignature;

				// The client gets the default signer name, the intervenant gets the current user's
				// full name, and any other mode gets an empty name. The second assignment keeps
				// the first result unless the mode is INTERVENANT.
				NomSignataire = CurrentModeSignature == EModeSignature.CLIENT
				? _defaultNomSignataire : string.Empty;

				NomSignataire = CurrentModeSignature == EModeSignature.INTERVENANT 
				? engine.Sync.Engine.CurrentUser?.NomComplet : NomSignataire;

				if (CurrentModeSignature == EModeSignature.CLIENT)
				{
					// The popup runs later on the main thread, so the command returns before the
					// client confirms a name. The confirmed text then replaces NomSignataire.
					MainThread.BeginInvokeOnMainThread(async () =>
					{
						var resultSignataire = await AskSignataire(NomSignataire);
						NomSignataire = resultSignataire;
					});
				}
            });
		}

		public Task Init(object entity, string filePath, string fileName, bool defaultTemplate, SignatureCapturedDelegate signatureCaptured, string defaultSignUser = null, List<string> hiddenProperties = null, EModeSignature modeSignature = EModeSignature.RIEN)
		{
			// For "docs/rapport.dotx" the copy is "docs/rapport_copy.dotx". A path without ".dotx"
			// is unchanged, so nothing is copied and FilePath stays the original file.
			var copyTemplatePath = filePath.Replace(".dotx", "_copy.dotx");

			if (copyTemplatePath != filePath)
				System.IO.File.Copy(filePath, copyTemplatePath, overwrite: true);

			Intervention = entity as dao.Intervention;
			RapportReleve = entity as RapportReleveModel;
			Devis = entity as dao.Devis;

			FilePath = copyTemplatePath;
			FileName = fileName;
			DefaultTemplate = defaultTemplate;

			ModeCaptured = modeSignature;
			SignatureCaptured = signatureCaptured;
			_defaultNomSignataire = defaultSignUser;
			HiddenProperties = hiddenProperties;
				
			Title = Trad.signature.UpperFirstChar();

			return base.Init();
		}

		public async Task LoadPDF(bool makeFile = false)
		{
			// Failures are reported only by toast and log, and the returned task still completes
			// normally.
			await Task.Run(() =>
			{
				try
				{
					if (File.NotExistsOrEmpty(FilePath))
					{
						Toast.Show(EBadge.ERROR, Trad.fichier_non_recupere.UpperFirstChar(), 0);
						return;
					}
					else
					{
						if (FilePath?.EndsWith("dotx", StringComparison.CurrentCultureIgnoreCase) ?? false)
						{
							// Without makeFile a template produces no PDF here, so PdfFile and the
							// stream keep their earlier values. Merging tries the intervention
							// first, then the readings report, then the quote.
							if (makeFile)
							{
								if (Intervention != null)
								{
									PdfFile = DocIOTools.MergeToPDF(FilePath, Intervention, HiddenProperties);
								}
								else if (RapportReleve != null)
								{
									PdfFile = DocIOTools.MergeToPDF(FilePath, RapportReleve, HiddenProperties);
								}
								else if (Devis != null)
								{
									PdfFile = DocIOTools.MergeToPDF(FilePath, Devis, HiddenProperties);
								}
							}
						}
						else
							PdfFile = FilePath;

						// The bytes are copied into memory, so the viewer does not hold the file
						// open.
						if (PdfFile != null && System.IO.File.Exists(PdfFile))
							PdfDocumentStream = new MemoryStream(System.IO.File.ReadAllBytes(PdfFile));
					}
				}
				catch (Exception ex)
				{
					Toast.Show(EBadge.ERROR, Trad.erreur_inconnue.UpperFirstChar(), 0);
					Log(ELevelLog.ERROR, "PDFViewerViewModel/LoadPDF", ex.Message, ex, show: false);
				}
			});
		}

		public async Task<bool> SignPDF(Stream signature)
        {
			if (IsRapportDevis)
            {
				// Declining the quote confirmation returns false before any state changes.
				var confirm = await Dialog.ShowQuestionAsync(Trad.information.UpperFirstChar(), Trad.confirm_acceptation_devis.UpperFirstChar(), Trad.confirmer.UpperFirstChar(), Trad.annuler.UpperFirstChar());

				if (!confirm)
					return false;
            }

			if (CurrentModeSignature == EModeSignature.INTERVENANT)
            {
				SignedTechnicien = true;
			} else if (CurrentModeSignature == EModeSignature.CLIENT)
            {
				SignedClient = true;
			}

			// A readings report or a quote counts as signed only once the client has signed. An
			// intervention needs either signer.
			if (SignedClient && IsRapportReleve || SignedClient && IsRapportDevis || (SignedTechnicien || SignedClient) && IsRapportIntervention)
            {
				Signed = true;
            }

			ModeCaptured |= CurrentModeSignature;

			var result = BitmapTools.GetImageStreamAsBytes(signature);
			// The caller's stream is disposed here and must not be reused.
			signature.Dispose();

			// The annotation is the date alone, or the signer name and the date on two lines.
			string annotation = EvrenixUtils.DateToString(DateTime.Now);

			if (!string.IsNullOrEmpty(NomSignataire))
				annotation = NomSignataire + Environment.NewLine + annotation;

			byte[] bufferImage = BitmapTools.AnnotateImage(result, annotation, false);

			// Only the client's annotated image is kept for the callback.
			if (CurrentModeSignature == EModeSignature.CLIENT)
				Signature = bufferImage;

			using (MemoryStream streamResult = new MemoryStream(bufferImage))
			{
				// The image goes into the SignInter shape for an intervenant and into the
				// SignClient shape for every other mode, inside the template copy.
				DocIOTools.AddImageToShape(FilePath, CurrentModeSignature == EModeSignature.INTERVENANT ? "SignInter" : "SignClient", streamResult, true);
			}

            IsLoading = true;
            // Regenerates the PDF from the template that now holds the signature.
            await LoadPDF(makeFile: true);
            IsLoading = false;

			return true;
        }

		private async Task<string> AskSignataire(string defaultSignataire)
        {
			// The popup callback completes the task, and TrySetResult ignores any later call. The
			// await waits until the popup reports a result.
			TaskCompletionSource<string> completionSource = new TaskCompletionSource<string>();

			SignatairePdfPopup popup = new SignatairePdfPopup(didConfirm =>
			{
				completionSource.TrySetResult(didConfirm);
			}, defaultSignataire);

			MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushPopupAsync(popup, true));
			
			return await completionSource.Task;
		}

		private async void Close ()
        {
			// A signed PDF is handed to the callback before leaving the screen. An unsigned one is
			// deleted after navigating back, unless it is the file shown as it stands.
			if (this?.Signed ?? false)
				SignatureCaptured(PdfFile, Signature, ModeCaptured, NomSignataire, FileName);

			Back();

			if (!Signed && PdfFile != FilePath && System.IO.File.Exists(PdfFile))
				System.IO.File.Delete(PdfFile);
		}
	}
}

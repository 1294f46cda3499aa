/*
 * Shows an image editor page that, when the editor saves, writes the edited image over the view
 * model's file instead of letting the editor save it. It then copies the EXIF properties held by
 * the view model onto that file, reports the file name through the view model's callback and
 * navigates back. The view model comes from the binding context, so it must be bound before saving
 * or going back.
 */
using core;
using System;
using tools;
using System.IO;
using Syncfusion.SfImageEditor.XForms;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels;
using ExifLibrary;

namespace evrenix.mobility.Touch.ViewForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageEditorView : ContentPage
    {
        /// <summary>
        /// Stays null until the binding context is an ImageEditorViewModel; both handlers below
        /// dereference it.
        /// </summary>
        private ImageEditorViewModel currentViewModel = null;
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null && BindingContext is ImageEditorViewModel)
            {
                currentViewModel = (ImageEditorViewModel)BindingContext;
            }
        }

        public ImageEditorView()
        {
            InitializeComponent();
            editor.ImageSaving += Editor_ImageSaving;

            // The first two toolbar items get the same label and the last item a different one.
            editor.ToolbarSettings.ToolbarItems[0].Text = Cultures.Trad.annoter.UpperFirstChar();
            editor.ToolbarSettings.ToolbarItems[1].Text = Cultures.Trad.annoter.UpperFirstChar();
            editor.ToolbarSettings.ToolbarItems[editor.ToolbarSettings.ToolbarItems.Count - 1].Text = Cultures.Trad.valider.UpperFirstChar();
        }
        private void Back_Pressed(object sender, EventArgs e)
        {
            currentViewModel.ImageEdited?.Invoke(currentViewModel.FileName);
            AbstractAppManager.Instance.Back(true);
        }
        private void Editor_ImageSaving(object sender, ImageSavingEventArgs args)
        {
            // Cancelling stops the editor's own save; the image bytes are written to the view
            // model's path here instead.
            args.Cancel = true;
            File.WriteAllBytes(currentViewModel.FileName, BitmapTools.GetImageStreamAsBytes(args.Stream));

            // The written file is reopened so the stored EXIF properties can be set on it and
            // saved back to the same path.
            var file = ImageFile.FromFile(currentViewModel.FileName);
            foreach (var property in currentViewModel.ExifImageData.Properties)
            {
                var same = currentViewModel.ExifImageData.Properties.Get(property.Tag);
                if (same != null)
                {
                    file.Properties.Set(same);
                }
            }
            file.Save(currentViewModel.FileName);
            // Reuses the back handler so the callback sees the file only after the EXIF save.
            Back_Pressed(null, null);
        }
    }
}

/*
 * Pairs an image file path with an ImageSource loaded from it, plus a RelDocumentFichier that
 * callers may set.
 */
using Xamarin.Forms;
using dao;

namespace evrenix.mobility.Touch.ViewModels.ReceptionAchat
{
    public class MediaModelBL
    {
        public string Path { get; set; }

     
        public ImageSource Source { get; set; }

       
        public RelDocumentFichier Persistent { get; set; }

        public MediaModelBL(string filePath)
        {
            // With a null or empty path, Path and Source both stay null.
            if (!string.IsNullOrEmpty(filePath))
            {
                this.Path = filePath;
                this.Source = ImageSource.FromFile(this.Path);

            }
        }
    }
}

/*
 * Creates the FicheArticleView content page and loads its XAML-declared layout when constructed.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Services;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Article {
    public partial class FicheArticleView : ContentPage, IBasePage {
        public FicheArticleView() {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}

using evrenix.mobility.Touch.Controls;
using evrenix.mobility.Touch.Enums;
using evrenix.mobility.Touch.Helpers;
using evrenix.mobility.Touch.Loader;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.Resources;
using evrenix.mobility.Touch.Utils;
using evrenix.mobility.Touch.ViewSkeletonForms;
using evrenix.mobility.Touch.Virtual;
using evrenix.mobility.Touch.WCF;
using Newtonsoft.Json;
using ResxLocator;
using SignaturePad.Forms;
using Syncfusion.SfAutoComplete.XForms;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheArticleView : ContentPage, IBasePage
    {
    }
}

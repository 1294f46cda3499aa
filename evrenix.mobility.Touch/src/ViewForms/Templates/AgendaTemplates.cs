namespace evrenix.mobility.Touch.ViewForms.Templates
{
    using Syncfusion.DocIO.DLS;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using ViewModel;
    using Xamarin.Forms.Xaml;
    using static ViewModel.AgendaModel;
    using Xamarin.Essentials;
    
    
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("ViewForms\\Templates\\AgendaTemplates.xaml")]
    public partial class AgendaTemplates : Xamarin.Forms.ResourceDictionary {
    }
}

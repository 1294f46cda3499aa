using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine.Models.Masters;
using evrenix.mobility.Engine.Services.Base;
using evrenix.mobility.Engine.ViewModels;
using evrenix.mobility.Engine.ViewModels.Base;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Engine.Views;
using evrenix.mobility.Engine.Models.Simple;
using evrenix.mobility.Engine.Models;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewForms.Templates {
    /// <summary>
    /// Templates are declared in the XAML file at this path; this class adds no members, so the
    /// templates it exposes come only from that markup.
    /// </summary>
    [XamlFilePath("ViewForms\\Templates\\ComplementsInterventionTemplates.xaml")]
    public partial class ComplementsInterventionTemplates : ResourceDictionary {
    }
}

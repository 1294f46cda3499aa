using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// Compiles the paired XAML at build time, so markup errors fail the build.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProprieteDescTemplates : ResourceDictionary
    {
    }
}

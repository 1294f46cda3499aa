// Stands in for Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator (package
// Syncfusion.Xamarin.SfBusyIndicator): ProprieteDescTemplates only takes one as a parameter and
// reads its Parent, which the view inherits from Xamarin.Forms.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public class SfBusyIndicator : View
    {
    }
}

using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    /// <summary>
    /// Map tab of the intervention sheet: FicheInterventionView calls PageIsChanged once it becomes
    /// the current tab. No screen of the tree builds one, so the sheet shows no such tab.
    /// </summary>
    public class CartographyView : ContentPage
    {
    }
}

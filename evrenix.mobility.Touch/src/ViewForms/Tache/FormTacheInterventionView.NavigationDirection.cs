/*
 * Declares a private two-value direction enum nested inside the partial FormTacheInterventionView
 * page class.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Tache
{
    public partial class FormTacheInterventionView : ContentPage, IBasePage
    {
        private enum NavigationDirection
        {
            /// <summary>
            /// Declaration order gives RIGHT the underlying value 0 and LEFT the value 1.
            /// </summary>
            RIGHT, LEFT
        }
    }
}

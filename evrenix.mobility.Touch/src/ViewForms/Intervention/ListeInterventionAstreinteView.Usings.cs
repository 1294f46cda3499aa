#pragma warning disable XFA001 // Consider marking event handler as 'protected'

using evrenix.mobility.Touch.CustomControls;
using PancakeView = Xamarin.Forms.PancakeView.PancakeView;

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class ListeInterventionAstreinteView : ContentPage, IBasePage
    {
    }
}

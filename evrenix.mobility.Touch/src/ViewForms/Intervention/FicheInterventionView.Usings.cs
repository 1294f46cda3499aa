using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.UIKit.Dialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class FicheInterventionView : CustomTabbedPage, IBasePage
    {
    }
}

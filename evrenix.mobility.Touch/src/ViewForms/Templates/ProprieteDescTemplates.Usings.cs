  using evrenix.mobility.Touch.Services;
  using evrenix.mobility.Touch.ViewForms.Droits;
  using Syncfusion.SfAutoComplete.XForms;
  using Xamarin.Forms;
  using Xamarin.Forms.Xaml;
  
  namespace evrenix.mobility.Touch.ViewForms.Templates
  {
      public partial class ProprieteDescTemplates : ResourceDictionary
      {
      }
  }

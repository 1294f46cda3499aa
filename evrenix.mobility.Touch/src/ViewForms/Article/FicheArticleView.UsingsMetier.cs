using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Common.Interfaces;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Popups;
using Evrenix.Metier;
using Evrenix.Metier.Fabrication;
using Evrenix.Metier.Logistics;
using Evrenix.Metier.Production;
using Evrenix.Metier.Qualite;
using Evrenix.Metier.Guid;
using evrenix.mobility.Common.Configs;
using evrenix.mobility.Touch.Popups.Enums;
using Syncfusion.SfAutoComplete.XForms;
using AsyncAwaitBestPractices;

namespace evrenix.mobility.Touch.ViewForms.Article
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FicheArticleView : ContentPage, IBasePage

	{
	}
}

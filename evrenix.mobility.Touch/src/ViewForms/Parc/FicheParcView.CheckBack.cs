/*
 * Handles a back request: when page.popUp.condition is set, the popup's cancel handler runs;
 * otherwise the application's main page pops one page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Pages;
using evrenix.mobility.Touch.ViewForms.Documents;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.utils.Messages;
using evrenix.mobility.utils;
using evrenix.mobility.Touch.ViewForms.ModelsTp;
using evrenix.mobility.Touch.Managers;
using System.Threading.Tasks;
using evrenix.gestion.dotnet.DAO.dotnet.Entities;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {
        /// <summary>
        /// Exactly one branch runs per call, and callers can await it until that branch finishes.
        /// </summary>
        public async Task CheckBack()
        {
            if (page.popUp.condition)
            {
                await page.popUp.OnCancel();
            }
            else
            {
                // Uses App.Current.MainPage's navigation stack rather than this page's own.
                await App.Current.MainPage.Navigation.PopAsync();
            }
        }
    }
}

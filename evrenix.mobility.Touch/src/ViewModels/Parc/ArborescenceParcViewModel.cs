/*
 * Item view model for one node of an ElementParc tree: it holds the element, its display data and
 * position flags, and exposes two commands. Opening the node replaces the current page with the
 * element's sheet. Opening its children pushes a new tree page rooted at this element.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    public class ArborescenceParcViewModel : Common.ViewModelBase
    {
        public dao.ElementParc Persistent { get; set; } = null;

        public ImageSource Icone { get; set; }

        public Color Color { get; set; }

        public bool IsFirst { get; set; } = false;

        public bool IsLast { get; set; } = false;

        public bool IsParent { get; set; } = false;

        public bool IsChildren { get; set; } = false;

        public bool IsBottomBarVisible { get; set; } = true;

        public bool CurrentParcIsNew { get; set; } = false;

        public ICommand OpenParcCommand { get; set; }
        public ICommand OpenChildrenListCommand { get; set; }

        public ArborescenceParcViewModel()
        {
            this.OpenParcCommand = new Command(OpenParc);
            this.OpenChildrenListCommand = new Command(OpenChildrenList);
        }

        /// <summary>
        /// Does nothing without an element; otherwise presents the FicheParcViewModel page and
        /// removes the current page, first going back once when this node is a parent and the
        /// current element is new.
        /// </summary>
        private void OpenParc()
        {
            if (this.Persistent == null) return;

            //If it's a "parent" ElementParc, backs navigation befor opening it if it's a new element
            if (IsParent && CurrentParcIsNew) Back();

            AbstractAppManager.Instance.PresentContentPageAndRemoveCurrentPage<FicheParcViewModel>(this.Persistent, false);
        }

        /// <summary>
        /// The tree page is built with this element's unique id. Its flag is true unless the
        /// element type code equals CodeAdresse or CodeSurAdresse. The push is marshalled to the
        /// main thread because navigation must run there.
        /// </summary>
        private void OpenChildrenList()
        {
            if (this.Persistent == null || this.Persistent?.TypeElementParc == null) return;

            ArboParcViewModel viewModel = new ArboParcViewModel();
            viewModel.Init(Persistent?.GetUniqueId(), codeTypeElementParcFusionTetePoteau: (Persistent?.TypeElementParc?.Code != data.Referentiel.CodeLibelles.TypeElementParc.CodeAdresse && Persistent?.TypeElementParc?.Code != data.Referentiel.CodeLibelles.TypeElementParc.CodeSurAdresse));

            ViewForms.Parc.ArboParcView view = new ViewForms.Parc.ArboParcView()
            {
                BindingContext = viewModel
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.CurrentPage.Navigation.PushAsync(view);
            });
        }
    }
}

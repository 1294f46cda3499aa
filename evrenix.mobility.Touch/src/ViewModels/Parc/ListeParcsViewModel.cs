/*
 * Shows a list of parcs and opens the detail page that matches the one tapped. DataSource holds
 * the list given to Init, and DataSourceEmpty follows it. OpenParcCommand sends a tapped item to
 * OpenParc, which picks either the spare-part sheet or the general parc sheet. Each sheet's view
 * model is initialised on a worker thread before its page is pushed on the main thread.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    public class ListeParcsViewModel : ViewModelBase
    {
        public ObservableCollectionFast<ParcModel> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
                // DataSourceEmpty has no setter of its own, so a change is raised for it here
                // whenever the list is replaced.
                RaisePropertyChange(nameof(DataSourceEmpty));
            }
        }

        /// <summary>
        /// Reads Count of the current list; replacing it with an empty list turns this true.
        /// </summary>
        public bool DataSourceEmpty => DataSource.Count <= 0;

        public ICommand OpenParcCommand { get; private set; }

        private ObservableCollectionFast<ParcModel> _dataSource = new ObservableCollectionFast<ParcModel>();

        public ListeParcsViewModel()
        {
            OpenParcCommand = new Command<ParcModel>(OpenParc);
        }

        public Task Init(List<ParcModel> listeParcs)
        {
            DataSource = new ObservableCollectionFast<ParcModel>(listeParcs);
            Title = Trad.equipements.UpperFirstChar();

            return base.Init();
        }

        /// <summary>
        /// Parcs whose type contains the spare-part code open FichePieceDeRechangeView, and all
        /// others open FicheParcView. Persistent is passed through an as-cast, so a value that is
        /// not an ElementParc reaches Init as null.
        /// </summary>
        private async void OpenParc(ParcModel parc)
        {
            if (parc.TypeElementParc.Contains(data.Referentiel.CodeLibelles.TypeElementParc.CodePieceRechange))
            {
                FichePieceDeRechangeViewModel vm = await Task.Run(() =>
                {
                    FichePieceDeRechangeViewModel fichePieceDeRechangeViewModel = new FichePieceDeRechangeViewModel();
                    fichePieceDeRechangeViewModel.Init(parc.Persistent as ElementParc);
                    return fichePieceDeRechangeViewModel;
                });

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ViewForms.Parc.FichePieceDeRechangeView view = new ViewForms.Parc.FichePieceDeRechangeView()
                    {
                        BindingContext = vm
                    };

                    App.CurrentPage.Navigation.PushAsync(view);
                });

            }
            else
            {
                FicheParcViewModel vm = await Task.Run(() =>
                {
                    FicheParcViewModel fichePieceDeRechangeViewModel = new FicheParcViewModel();
                    fichePieceDeRechangeViewModel.Init(parc.Persistent as ElementParc);
                    return fichePieceDeRechangeViewModel;
                });

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ViewForms.Parc.FicheParcView view = new ViewForms.Parc.FicheParcView()
                    {
                        BindingContext = vm
                    };

                    App.CurrentPage.Navigation.PushAsync(view);
                });

            }
            
        }
    }
}

/*
 * Lets the user pick an establishment from a list. Search filters DataSource against SearchText,
 * sorts the matches and publishes them to ItemsSource on the main thread. SelectEtablissement
 * turns the tapped item into its stored object, hands it to Callback and navigates back. The three
 * commands are the view's entry points, and Search does nothing until ItemsSource exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;

using core;

using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;

using dao;

using data;
using static data.Referentiel;

using tools;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Etablissement
{
    [SelectionModal]
    public class SelectionEtablissementViewModel : SelectionViewModel
    {
        /// <summary>
        /// Set on the first non-empty search and never cleared in this class, so from then on each
        /// Search cancels the previous token source before building its query.
        /// </summary>
        private bool searchRunning = false;

        private string _searchText = string.Empty;

        public string SearchText
        {
            get => _searchText;

            set => SetProperty(ref _searchText, value);
        }

        public ICommand SelectEtablissementCommand { get; private set; }
        public ICommand LoadCommand { get; set; }
        public ICommand SearchCommand { get; set; }

        /// <summary>
        /// Shared by successive searches. It is replaced with a fresh source after each
        /// cancellation because a cancelled source cannot be reused.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        public SelectionEtablissementViewModel()
        {
            SelectEtablissementCommand = new Command<ModelItem>(SelectEtablissement);
            LoadCommand = new Command(LoadItems);
            SearchCommand = new Command(Search);
        }

        private void SelectEtablissement(ModelItem model)
        {
            // A null model, or a model without Persistent, falls back to an empty id for the
            // lookup. Whatever the lookup returns goes to the caller through Callback before the
            // modal is closed.
            Callback(DataManager.Offline.GetObject<DomainObject>(nameof(Etablissement), model?.Persistent?.Id ?? ""));

            AbstractAppManager.Instance.Back();
        }

        /// <summary>
        /// Matches when the normalized search text appears in the normalized Id, Tag text, Title or
        /// SubTitle, checked in that order and stopping at the first hit. A null Tag counts as
        /// empty, and only searchR is compared.
        /// </summary>
        private bool SearchEtablissement(ModelItem model, string search, string searchR)
        {
            if (model == null)
                return false;

            if (Tools.ToSearchString(model.Id).Contains(searchR))
                return true;

            if (Tools.ToSearchString(model.Tag?.ToString() ?? string.Empty).Contains(searchR))
                return true;

            if (Tools.ToSearchString(model.Title).Contains(searchR))
                return true;

            if (Tools.ToSearchString(model.SubTitle).Contains(searchR))
                return true;

            return false;
        }

        private void Search()
        {
            if (ItemsSource == null)
                return;

            // Example: "Dupont" becomes "dupont" here and is normalized again by
            // Tools.ToSearchString before matching. A null SearchText is treated as empty.
            var searchContent = SearchText?.ToLowerInvariant() ?? string.Empty;

            // Filters DataSource, and an empty search lists the whole of DataSource.
            IEnumerable<ModelItem> query = DataSource;

            if (searchRunning)
            {
                // Cancel the pending Task
                tokenSource.Cancel();

                // Make a new token available since its been cancelled
                tokenSource = new CancellationTokenSource();
            }

            // Perform parallel Linq query, we pass in cancellation token here to allow the
            // parallel Linq processing to react if the token is cancelled, this allows
            // request to be aborted and free up the thread running this method
            // an empty string matches all, just bypass filtering
            if (!string.IsNullOrEmpty(searchContent))
            {
                searchRunning = true;

                if (!string.IsNullOrEmpty(searchContent))
                {
                    query = from x in query.AsParallel().WithCancellation(tokenSource.Token)
                            where SearchEtablissement(x, searchContent, Tools.ToSearchString(searchContent))
                            select x;
                }
            }
            else
            {
                // An empty search keeps every item of DataSource and still goes through the same
                // sort below.
                query = from x in DataSource.AsParallel().WithCancellation(tokenSource.Token) select x;
            }

            // Sorting by Title then Tag and calling ToList runs the query here, so the main-thread
            // callback only receives a finished list.
            var sortedList = query.OrderBy(x => x.Title).ThenBy(x => x.Tag).ToList();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ItemsSource = new ObservableCollectionFast<ModelItem>(sortedList);
                    // Drives the empty-state flag from the newly built collection.
                    ItemsSourceEmpty = ItemsSource.Count == 0;
                }
                catch (OperationCanceledException)
                {
                    // Ignore the exception 
                }
            });
        }
    }
}

/*
 * Loads two natures into the selection view model, then checks that a search keeps only the one
 * that matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using core;
using evrenix.mobility.Touch.ViewModels.Releve;
using Xunit;

namespace evrenix.Tests.Ui
{
    [Collection("Engine")]
    public class SelectionNatureReleveViewModelTests
    {
        /// <summary>A search term narrows the list of natures the page shows.</summary>
        [Fact]
        public void ASearchNarrowsTheNaturesShown()
        {
            MainThread.EnsureStarted();
            var vm = new SelectionNatureReleveViewModel();
            var natures = new List<ModelItem> { new ModelItem { Title = "Normal", SubTitle = "Normal", Tag = "NR1" }, new ModelItem { Title = "Libre", SubTitle = "Libre", Tag = "NR2" } };
            vm.Init("Nature", natures, _ => true).GetAwaiter().GetResult();
            vm.LoadCommand.Execute(null);
            // The load fills ItemsSource asynchronously, so the test waits for three items;
            // SpinUntil gives up after 5000 ms without failing the test.
            SpinWait.SpinUntil(() => vm.ItemsSource.Count == 3, 5000);

            vm.SearchCommand.Execute("libre");
            // Waiting for an empty action on the main thread lets work the search queued there run
            // first.
            MainThread.Run(() => { });

            Assert.Equal(new[] { "NR2" }, vm.ItemsSource.Select(x => x.Tag));
        }
    }
}

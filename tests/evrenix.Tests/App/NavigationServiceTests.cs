using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.ViewModels.Journal;
using Xunit;

namespace evrenix.Tests.Ui
{
    [Collection("Engine")]
    public class NavigationServiceTests
    {
        /// <summary>
        /// FooViewModel's page is FooView: built, bound to a new view model, whose Init is run
        /// with the arguments given.
        /// </summary>
        [Fact]
        public void CreatePageBuildsTheViewModelsPageAndRunsItsInit()
        {
            MainThread.EnsureStarted();

            var page = NavigationService.CreatePage<ListLogsViewModel>(true).GetAwaiter().GetResult();

            Assert.IsType<ListLogsView>(page);
            var vm = Assert.IsType<ListLogsViewModel>(page.BindingContext);
            Assert.True(vm.IsButtonMonitoringVisible);
        }
    }
}

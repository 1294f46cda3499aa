using evrenix.mobility.Touch.ViewModels;
using Xunit;

namespace evrenix.Tests.Ui
{
    [Collection("Engine")]
    public class CheckMandatoryTests
    {
        /// <summary>A field the personalisation makes required refuses the form while empty.</summary>
        [Fact]
        public void AnEmptyRequiredFieldIsRefused()
        {
            MainThread.EnsureStarted();
            var vm = new TermeViewModel();
            vm.Personnalisation.Libelle.Required = true;

            Assert.False(vm.CheckMandatory());
            vm.Libelle = "Terme A";
            Assert.True(vm.CheckMandatory());
        }
    }
}

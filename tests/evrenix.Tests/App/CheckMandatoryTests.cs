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

        /// <summary>A person geocoded west of Greenwich passes a required latitude and longitude.</summary>
        [Fact]
        public void ANegativeCoordinateFillsARequiredOne()
        {
            MainThread.EnsureStarted();
            var vm = new PersonneViewModel();
            vm.Personnalisation.Latitude.Required = true;
            vm.Personnalisation.Longitude.Required = true;
            vm.Latitude = 47.2184m;
            vm.Longitude = -1.5536m;

            Assert.True(vm.CheckMandatory());
        }
    }
}

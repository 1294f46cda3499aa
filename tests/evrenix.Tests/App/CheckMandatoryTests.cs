/*
 * Checks form view models against the personalisation's required flags, and checks where a
 * declared equipment's complement is saved. Each test first starts the main thread with Forms and
 * the app. The first two tests set Required on fields of a new view model and then call
 * CheckMandatory. The third adds a code-list row to the offline store, builds an equipment, a
 * string property and its complement form, then runs the save to completion before reading the
 * complement's entity.
 */
using System.Collections.Generic;
using dao;
using data;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.Complements;
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;
using Xunit;
using static data.Referentiel;

namespace evrenix.Tests.Ui
{
    /// <summary>
    /// The "Engine" collection gives these tests the shared EngineFixture's data managers, and
    /// xUnit runs them one at a time with the other engine tests.
    /// </summary>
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

            // Required is set after construction, while Libelle is still unset, so the first check
            // must fail and the second pass once the label is filled.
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
            // The longitude is below zero, so the test passes only if CheckMandatory counts a
            // negative value as filled.
            vm.Longitude = -1.5536m;

            Assert.True(vm.CheckMandatory());
        }

        /// <summary>
        /// A complement filled on a declared equipment is saved as the equipment's, under its
        /// type, not as an intervention's.
        /// </summary>
        [Fact]
        public void ADeclaredEquipmentsComplementIsBoundToItsType()
        {
            MainThread.EnsureStarted();
            string type = CodeLibelles.TypeElementParc.ObjTechMachine.Id;
            // The row's Id and UniqueId are both the type's own Id, so a lookup of that type in
            // the offline store finds it.
            DataManager.Offline.Append("CodeLibelle", new List<ModelBase> { new ModelCodeLibelle { Id = type, UniqueId = type, Code = "TECHMACHIN", ClasseId = "TYPE_ELEMENT_PARC", Libelle = "Machine", Actif = true } });
            var parc = DomainObjectFactory.NewObject<ElementParc>();
            parc.TypeElementParc = CodeLibelles.TypeElementParc.ObjTechMachine;
            var pression = DomainObjectFactory.NewObject<ProprieteDesc>();
            pression.TypePropriete = CodeLibelles.TypePropriete.ObjString;
            pression.Format = "";
            var complement = new FormComplementsViewModel();
            complement.Init(pression);
            complement.ValeurString = "12 bar";
            var form = new FormDeclarerParcViewModel { Entity = parc };
            form.ComplementsDataSource.Add(complement);

            // The save is awaited on the test thread so the assertions see what it wrote to the
            // complement's entity.
            form.SaveComplements().GetAwaiter().GetResult();

            Assert.Equal(type, complement.Entity.TypeElementParcId);
            Assert.Null(complement.Entity.EntiteId);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using evrenix.mobility.Touch;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewModels.Document;
using Xunit;

namespace evrenix.Tests.Ui
{
    [Collection("Engine")]
    public class ListeDocumentViewModelTests
    {
        /// <summary>What an async void method throws, posted to the context it started on.</summary>
        class Catching : SynchronizationContext
        {
            public Exception Error;
            public override void Post(SendOrPostCallback d, object state)
            {
                try { d(state); } catch (Exception e) { Error = e; }
            }
        }

        /// <summary>
        /// A listed file whose link is no longer in the store (deleted since the list loaded) is
        /// still opened from its path, without throwing.
        /// </summary>
        [Fact]
        public void AFileWhoseLinkIsGoneIsStillOpened()
        {
            MainThread.EnsureStarted();
            string opened = null;
            Xamarin.Forms.DependencyService.RegisterSingleton(Engine.Double.Create<ILauncherAppService>(new Dictionary<string, Func<object[], object>>
            {
                ["OpenFileAsync"] = a => { opened = (string)a[0]; return Task.CompletedTask; }
            }));
            var vm = new ListeDocumentViewModel();
            var context = new Catching();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                vm.OpenDocumentCommand.Execute(new DocumentModel { Tag = "RDF-GONE", State = 1, Chemin = "/nowhere/plan.jpg" });
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Assert.Null(context.Error);
            Assert.Equal("/nowhere/plan.jpg", opened);
        }
    }
}

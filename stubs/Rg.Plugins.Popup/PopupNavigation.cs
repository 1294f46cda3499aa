// Stand-in for Rg.Plugins.Popup.Services.PopupNavigation: a popup is shown by pushing it as a modal
// page on the application's main page, so the host shows it like any page; the popups pushed are
// kept in order so they can be closed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> popupStack = new List<PopupPage>();

        public Task PushAsync(PopupPage page, bool animate = true) => OnMainThread(async () =>
        {
            if (popupStack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            popupStack.Add(page);
            await Navigation.PushModalAsync(page, animate);
        });

        public Task PopAsync(bool animate = true) => OnMainThread(async () =>
        {
            var page = popupStack.LastOrDefault();
            if (page == null)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            await Remove(page, animate);
        });

        public Task PopAllAsync(bool animate = true) => OnMainThread(async () =>
        {
            if (popupStack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            while (popupStack.Count > 0)
                await Remove(popupStack[popupStack.Count - 1], animate);
        });

        public Task RemovePageAsync(PopupPage page, bool animate = true) => OnMainThread(async () =>
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (!popupStack.Contains(page))
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            await Remove(page, animate);
        });

        static INavigation Navigation
            => Application.Current?.MainPage?.Navigation ?? throw new InvalidOperationException("No main page to show the popup on");

        // A modal page can only leave from the top of the modal stack: the pages above it leave
        // first and come back once it is gone, so any popup of the list can be closed.
        async Task Remove(PopupPage page, bool animate)
        {
            var above = new List<Page>();
            while (Navigation.ModalStack.LastOrDefault() != page)
                above.Insert(0, await Navigation.PopModalAsync(false));
            popupStack.Remove(page);
            await Navigation.PopModalAsync(animate);
            foreach (var modal in above)
                await Navigation.PushModalAsync(modal, false);
        }

        // A popup the host closed itself (its back key pops the modal page) leaves the list first.
        Task OnMainThread(Func<Task> work)
        {
            Func<Task> pruned = () =>
            {
                popupStack.RemoveAll(p => !Navigation.ModalStack.Contains(p));
                return work();
            };
            return Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(pruned) : pruned();
        }
    }
}

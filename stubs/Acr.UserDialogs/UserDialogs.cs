// Stand-in for Acr.UserDialogs.UserDialogs and IProgressDialog. Alerts, confirmations, prompts and
// action sheets go through the path Xamarin.Forms uses for Page.DisplayAlert,
// DisplayActionSheet and DisplayPromptAsync (MessagingCenter with Page.AlertSignalName,
// ActionSheetSignalName, PromptSignalName), so the host answers them like any alert. A toast is a
// debug line plus the MessagingCenter message "evrenix.Toast" (sender type object, argument the
// text); the loading indicator is a debug line while it shows.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public const string ToastMessage = "evrenix.Toast";

        public static UserDialogs Instance { get; } = new UserDialogs();

        ProgressDialog loading;

        public void Alert(string message, string title = null, string okText = "Ok")
        {
            // Returns nothing here and does not wait for the answer. The library's Alert returns
            // an IDisposable that closes the dialog.
            AlertAsync(message, title, okText);
        }

        public Task AlertAsync(string message, string title = null, string okText = "Ok")
        {
            var args = new AlertArguments(title, message, null, okText);
            Send(Page.AlertSignalName, args);
            return args.Result.Task;
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            var args = new AlertArguments(config.Title, config.Message, config.OkText, config.CancelText);
            Send(Page.AlertSignalName, args);
            return args.Result.Task;
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var args = new PromptArguments(config.Title, null, config.OkText, config.CancelText, config.Placeholder, -1, Keyboard.Text);
            Send(Page.PromptSignalName, args);
            var text = await args.Result.Task.ConfigureAwait(false);
            return new PromptResult(text != null, text);
        }

        // The chosen button's action runs once the host has answered; a dismissed sheet runs the
        // cancel option's action.
        public void ActionSheet(ActionSheetConfig config)
        {
            var title = string.IsNullOrEmpty(config.Message) ? config.Title : (config.Title + Environment.NewLine + config.Message);
            var args = new ActionSheetArguments(title, config.Cancel?.Text, config.Destructive?.Text, config.Options.Select(o => o.Text).ToList());
            Send(Page.ActionSheetSignalName, args);
            args.Result.Task.ContinueWith(t =>
            {
                var chosen = t.Result;
                ActionSheetOption option = null;
                if (chosen != null)
                {
                    option = config.Options.FirstOrDefault(o => o.Text == chosen);
                    if (option == null && config.Destructive != null && config.Destructive.Text == chosen)
                        option = config.Destructive;
                }
                if (option == null && (chosen == null || chosen == config.Cancel?.Text))
                    option = config.Cancel;
                if (option?.Action != null)
                    OnMainThread(option.Action);
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public void Toast(string message)
        {
            Debug.WriteLine("[Toast] " + message);
            OnMainThread(() => MessagingCenter.Send<object, string>(this, ToastMessage, message));
        }

        /// <summary>
        /// maskType is ignored here. The library uses it to dim or block the screen behind the
        /// indicator.
        /// </summary>
        public void ShowLoading(string title, MaskType maskType)
        {
            HideLoading();
            loading = new ProgressDialog(title);
            loading.Show();
        }

        public void HideLoading()
        {
            loading?.Hide();
            loading = null;
        }

        /// <summary>
        /// onCancel, cancelText and maskType are ignored here, so no cancel button appears and
        /// onCancel never runs. The library's loading dialog shows a cancel button that calls
        /// onCancel.
        /// </summary>
        public IProgressDialog Loading(string title, Action onCancel, string cancelText, bool show, MaskType? maskType)
        {
            var dialog = new ProgressDialog(title);
            if (show)
                dialog.Show();
            return dialog;
        }

        static void Send<TArgs>(string signal, TArgs args)
        {
            OnMainThread(() =>
            {
                var page = CurrentPage();
                // Without a Forms page this throws on the main thread, not to the caller, and the
                // returned task never completes. The library shows its dialogs natively and needs
                // no page.
                if (page == null)
                    throw new InvalidOperationException("No page is shown to carry the dialog");
                MessagingCenter.Send(page, signal, args);
            });
        }

        // The page on top: the last modal page, else the last page of the navigation stack, else
        // the main page itself.
        static Page CurrentPage()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                return modal;
            return main.Navigation.NavigationStack.LastOrDefault() ?? main;
        }

        static void OnMainThread(Action action)
        {
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(action);
            else
                action();
        }
    }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }

        bool IsShowing { get; }

        void Show();

        void Hide();
    }

    class ProgressDialog : IProgressDialog
    {
        string title;

        public ProgressDialog(string title)
        {
            this.title = title;
        }

        public string Title
        {
            get => title;
            set
            {
                title = value;
                if (IsShowing)
                    Debug.WriteLine("[Loading] " + title);
            }
        }

        public bool IsShowing { get; private set; }

        public void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            Debug.WriteLine("[Loading] " + title);
        }

        public void Hide()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Debug.WriteLine("[Loading done] " + title);
        }

        public void Dispose() => Hide();
    }
}

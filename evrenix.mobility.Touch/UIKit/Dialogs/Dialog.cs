// Dialog: alerts and yes/no questions, shown with Xamarin.Forms' own alert
// (Application.Current.MainPage.DisplayAlert) on the main thread (Device.BeginInvokeOnMainThread),
// so whatever answers Xamarin.Forms alerts on the platform answers these too. With no main page
// there is nothing to show on: the question counts as refused and the alert as not acknowledged.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evrenix.mobility.UIKit.Dialogs
{
    public static class Dialog
    {
        /// <summary>
        /// Runs func on the main thread and hands back the result of the task it returns.
        /// </summary>
        public static Task<T> BeginInvokeOnMainThreadAsync<T>(Func<Task<T>> func)
        {
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    tcs.SetResult(await func());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Asks the question; true when the user answers with accept, false with cancel.
        /// </summary>
        public static Task<bool> ShowQuestionAsync(string title, string message, string accept, string cancel)
        {
            return BeginInvokeOnMainThreadAsync(() =>
            {
                Page page = Application.Current?.MainPage;
                if (page == null)
                {
                    Debug.WriteLine("Dialog (no page) " + title + ": " + message);
                    return Task.FromResult(false);
                }
                return page.DisplayAlert(title, message, accept, cancel);
            });
        }

        /// <summary>
        /// Asks the question without waiting; doOnYes runs on the answer yes, doOnNo on no.
        /// </summary>
        public static void ShowQuestion(string title, string question, Action doOnYes, Action doOnNo = null, string yes = null, string no = null)
        {
            ShowQuestionAsync(title, question, yes ?? "Oui", no ?? "Non").ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Debug.WriteLine("Dialog " + title + ": " + t.Exception);
                    return;
                }
                Action action = t.Result ? doOnYes : doOnNo;
                if (action != null)
                {
                    Device.BeginInvokeOnMainThread(action);
                }
            });
        }

        /// <summary>
        /// Shows the message with its one button; true once the user has closed it with that button,
        /// false when there is no page to show it on.
        /// </summary>
        public static Task<bool> ShowAlertAsyncBool(string title, string message, string button)
        {
            return BeginInvokeOnMainThreadAsync(async () =>
            {
                Page page = Application.Current?.MainPage;
                if (page == null)
                {
                    Debug.WriteLine("Dialog (no page) " + title + ": " + message);
                    return false;
                }
                await page.DisplayAlert(title, message, button);
                return true;
            });
        }

        /// <summary>
        /// Shows the message with its one button; the task ends when the alert is closed.
        /// </summary>
        public static Task ShowAlertAsync(string title, string message, string button)
        {
            return ShowAlertAsyncBool(title, message, button);
        }

        /// <summary>
        /// Shows the message without waiting; okAction runs once the user has closed it.
        /// </summary>
        public static void ShowAlert(string title, string message, string button, Action okAction = null)
        {
            ShowAlertAsyncBool(title, message, button).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Debug.WriteLine("Dialog " + title + ": " + t.Exception);
                }
                else if (okAction != null && t.Result)
                {
                    Device.BeginInvokeOnMainThread(okAction);
                }
            });
        }
    }
}

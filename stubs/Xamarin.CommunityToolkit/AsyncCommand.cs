// Stand-in for Xamarin.CommunityToolkit.ObjectModel.AsyncCommand and AsyncCommand<T>: an ICommand
// whose Execute starts the given asynchronous work without blocking the caller. The first takes
// the app's can-execute test, an exception handler, whether to resume on the captured context, and
// whether a new run may start while one is still going.
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class AsyncCommand : ICommand
    {
        readonly Func<Task> execute;
        readonly Func<object, bool> canExecute;
        readonly Action<Exception> onException;
        readonly bool continueOnCapturedContext;
        readonly bool allowsMultipleExecutions;
        int executionCount;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null, bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
            this.onException = onException;
            this.continueOnCapturedContext = continueOnCapturedContext;
            this.allowsMultipleExecutions = allowsMultipleExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
            => (allowsMultipleExecutions || executionCount == 0) && (canExecute?.Invoke(parameter) ?? true);

        public async void Execute(object parameter)
        {
            if (executionCount++ == 0 && !allowsMultipleExecutions)
                RaiseCanExecuteChanged();
            try
            {
                await execute().ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("AsyncCommand: " + ex);
                onException?.Invoke(ex);
            }
            finally
            {
                if (--executionCount == 0 && !allowsMultipleExecutions)
                    RaiseCanExecuteChanged();
            }
        }

        void RaiseCanExecuteChanged()
        {
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
            else
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AsyncCommand<T> : ICommand
    {
        readonly Func<T, Task> execute;

        public AsyncCommand(Func<T, Task> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        // What may be executed depends only on the parameter, so the state never changes.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        // The parameter must be a T, or null where T accepts null.
        public bool CanExecute(object parameter)
            => parameter is T || (parameter == null && default(T) == null);

        public async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                throw new InvalidCastException("AsyncCommand<" + typeof(T).Name + "> was given a " + (parameter?.GetType().Name ?? "null") + " parameter");
            try
            {
                await execute((T)parameter).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("AsyncCommand: " + ex);
            }
        }
    }
}

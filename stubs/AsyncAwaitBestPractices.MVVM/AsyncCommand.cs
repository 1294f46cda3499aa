// Stand-in for AsyncAwaitBestPractices.MVVM's AsyncCommand and AsyncCommand<T>: an ICommand whose
// Execute starts the given asynchronous work without blocking the caller (the UI thread).
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM
{
    public class AsyncCommand : ICommand
    {
        readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        // Always executable, so the state never changes.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute().SafeFireAndForget();
    }

    public class AsyncCommand<T> : ICommand
    {
        readonly Func<T, Task> _execute;

        public AsyncCommand(Func<T, Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        // What may be executed depends only on the parameter, so the state never changes.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        // The parameter must be a T, or null where T accepts null.
        public bool CanExecute(object parameter)
            => parameter is T || (parameter == null && default(T) == null);

        public void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                throw new InvalidCastException("AsyncCommand<" + typeof(T).Name + "> was given a " + (parameter?.GetType().Name ?? "null") + " parameter");
            _execute((T)parameter).SafeFireAndForget();
        }
    }
}

// Stand-in for AsyncAwaitBestPractices' SafeFireAndForget: lets a task run without awaiting it and
// hands any exception it ends with to the given handler (and to the debug output) instead of
// letting it end the process. The MVVM stand-in's AsyncCommand runs its work through it.
using System;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        public static async void SafeFireAndForget(this Task task, Action<Exception> onException = null, bool continueOnCapturedContext = false)
        {
            try
            {
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("SafeFireAndForget: " + ex);
                onException?.Invoke(ex);
            }
        }
    }
}

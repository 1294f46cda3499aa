/*
 * Contract for platform notifications: support check, registration, authorization, single messages
 * and a progress notification.
 */
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.Services
{
    public interface INotificationService
    {
        public bool IsSupported();
        public Task<bool> Register();
        public Task<bool> Unregister();
        public bool RequestAuthorization();

        void Show(string collapseId, string title, string message);
        void ShowProgress(string title, string message);
        /// <summary>
        /// The tuple carries the current progress, the maximum progress and an indeterminate flag.
        /// </summary>
        void UpdateProgress(string message, (int progress, int progressMax, bool indeterminate) progress);
        void StopProgress();
    }
}

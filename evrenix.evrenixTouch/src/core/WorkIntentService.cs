/*
 * Runs caller-supplied work inside an Android intent service while a progress notification follows
 * the engine's synchronisation events. A caller must set the static Work delegate, and may set
 * OnCompleted, before the intent is handled. OnHandleIntent marks the app manager as working,
 * shows the notification, subscribes to Engine.SynchroStep and invokes Work. Its finally block
 * then unsubscribes, clears Work, runs and clears OnCompleted when set, and stops the
 * notification. OnStartCommand records the platform level in static flags, and Engine_SynchroStep
 * reads them.
 */
using System;

using Android.App;

using Android.Content;

using Android.OS;

using Android.Runtime;

using System.Runtime;

using engine;


using AndroidX.Core.App;
using static engine.Sync;
using ZenriVan;

namespace core
{
    [Service]
    public class WorkIntentService : IntentService
    {
        /// <summary>
        /// Static, so every instance shares it. OnHandleIntent invokes it and then sets it back to
        /// null, so it must be set again before each run.
        /// </summary>
        public static Action Work;

        /// <summary>
        /// Runs once after Work, whether Work returned or threw, and is then cleared.
        /// </summary>
        public static Action OnCompleted;

        private Notification.Builder builder;

        private NotificationCompat.Builder builderCompat;

        private const int Service_Running_Notification_ID = 2;

        /// <summary>
        /// Static and overwritten on every start command. The initial values hold only until the
        /// first OnStartCommand.
        /// </summary>
        private static bool isAndroidOreoPlus = true;

        private static bool isLegacy = false;

        /// <summary>
        /// These hold the last pair of messages shown, so repeated events with the same text do not
        /// update the notification again.
        /// </summary>
        private string lastMessage1 = "";

        private string lastMessage2 = "";

        public WorkIntentService()
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }

        [return: GeneratedEnum]
        public override Android.App.StartCommandResult OnStartCommand(Android.Content.Intent intent, [GeneratedEnum] Android.App.StartCommandFlags flags, int startId)
        {
            // Level 26 and above sets the flag true, and anything below sets it false.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                WorkIntentService.isAndroidOreoPlus = true;
            }
            else
            {
                WorkIntentService.isAndroidOreoPlus = false;
            }
            if ((int)Android.OS.Build.VERSION.SdkInt <= 19)
            {
                WorkIntentService.isLegacy = true;
            }
            else
            {
                WorkIntentService.isLegacy = false;
            }
            return base.OnStartCommand(intent, flags, startId);
        }

        public override IBinder OnBind(Intent intent)
        {
            return base.OnBind(intent);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnHandleIntent(Intent intent)
        {
            string item;
            // This flag stays true for the whole run and is reset in the finally block.
            evrenix.mobility.Touch.AbstractAppManager.Instance.ServiceWorked = true;
            if (!AppManagerAccess.Manager.ApplicationName.Equals("EVRENIXTouch"))
            {
                item = evrenix.mobility.Touch.Cultures.Trad.application_name_evrenix_tag;
            }
            else
            {
                item = evrenix.mobility.Touch.Cultures.Trad.application_name_evrenix_touch;
            }

            // The title depends on whether the application name is exactly "EVRENIXTouch". The
            // start text has its periods removed and is trimmed.
            evrenix.mobility.Touch.AbstractAppManager.NotificationService.ShowProgress(item, evrenix.mobility.Touch.Cultures.Trad.debut_synchro.UpperFirstChar().Replace(".", string.Empty).Trim());
            Engine.SynchroStep += new EventHandler<SynchroEventArgs>(Engine_SynchroStep);
            
            try
            {
                // If Work is null, Invoke throws, but the finally block still runs.
                Work.Invoke();
            }
            finally
            {
                evrenix.mobility.Touch.AbstractAppManager.Instance.ServiceWorked = false;
                // A new delegate over the same instance method compares equal, so this removes the
                // handler added earlier.
                Engine.SynchroStep -= new EventHandler<SynchroEventArgs>(Engine_SynchroStep);
                WorkIntentService.Work = null;
                if (WorkIntentService.OnCompleted != null)
                {
                    WorkIntentService.OnCompleted();
                    WorkIntentService.OnCompleted = null;
                }
                evrenix.mobility.Touch.AbstractAppManager.NotificationService.StopProgress();
            }
        }

        private void Engine_SynchroStep(object sender, SynchroEventArgs e)
        {
            var progress = new ValueTuple<int, int, bool>(0, 0, false);
            // Events in any state other than Progress are ignored.
            if (e.State == SynchroEventArgs.EState.Progress)
            {
                if (e.Message1 != lastMessage1 || e.Message2 != lastMessage2)
                {
                    lastMessage1 = e.Message1;
                    lastMessage2 = e.Message2;

                    if (WorkIntentService.isAndroidOreoPlus)
                    {
                        // A positive Step wins over any percentage in the text and is cast to int
                        // as the value out of 100.
                        if (e.Step > 0)
                        {
                            progress = new ValueTuple<int, int, bool>(100, (int)e.Step, false);
                        }
                        else if (e.Message2.EndsWith("%") || e.Message2.EndsWith("٪"))
                        {
                            var percent = 0;
                            // For example, "45 %" loses its trailing sign to give "45 ", which is
                            // trimmed to "45" and becomes (100, 45, false). Text that fails to
                            // parse falls back to (0, 0, true).
                            if (int.TryParse(e.Message2.Trim('%', '٪').Trim(), out percent))
                            {
                                progress = new ValueTuple<int, int, bool>(100, percent, false);
                            }
                            else
                            {
                                progress = new ValueTuple<int, int, bool>(0, 0, true);
                            }
                        }
                        else
                        {
                            progress = new ValueTuple<int, int, bool>(0, 0, true);
                        }
                    }
                    else
                    {

                        // This produces the same tuple as the branch for level 26 and above.
                        if (e.Step > 0)
                        {
                            progress = new ValueTuple<int, int, bool>(100, (int)e.Step, false);
                        }
                        else if (e.Message2.EndsWith("%") || e.Message2.EndsWith("٪"))
                        {
                            var percent = 0;
                            if (int.TryParse(e.Message2.Trim('%', '٪').Trim(), out percent))
                            {
                                progress = new ValueTuple<int, int, bool>(100, percent, false);
                            }
                            else
                            {
                                progress = new ValueTuple<int, int, bool>(0, 0, true);
                            }
                        }
                        else
                        {
                            progress = new ValueTuple<int, int, bool>(0, 0, true);
                        }
                    }
                    evrenix.mobility.Touch.AbstractAppManager.NotificationService.UpdateProgress(e.Message1, progress);
                }
            }
        }        
    }
}

/*
 * Reports the progress of a synchronisation step through Sync.Engine.RaiseSynchroEvent, always
 * using state OnGoing and source 0. Call Init once with the total step count, then call Notify as
 * work is done.
 */
using data;
using service;
using tools;

namespace engine
{
    public class NotifyCaller
    {
        public NotifyCaller() { }
        public NotifyCaller(string message) { Message1 = message; }
        public string Message1 { get; set; }
        public double Progression { get; private set; }
        public int Step { get; private set; }
        public int StepCount { get; private set; }
        /// <summary>
        /// Sends an event with empty progress text. Only StepCount is set here; Step keeps its
        /// earlier value.
        /// </summary>
        public void Init(int stepCount = 0)
        {
            this.StepCount = stepCount;
            Sync.Engine.RaiseSynchroEvent(0, Message1, "", SynchroEventArgs.EState.OnGoing);
        }

        /// <summary>
        /// The casts to decimal avoid integer division. Example: Step 3 of StepCount 4 gives 0.75,
        /// formatted with "P0" as a whole percentage. With StepCount 0 the text stays empty, so
        /// there is no division by zero.
        /// </summary>
        public void Notify(int nb = 1)
        {
            this.Step += nb;
            Sync.Engine.RaiseSynchroEvent(0, Message1, StepCount == 0 ? "" : ((decimal)Step / (decimal)StepCount).ToString("P0"), SynchroEventArgs.EState.OnGoing);
        }
    }
}

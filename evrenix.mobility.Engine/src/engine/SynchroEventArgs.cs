using System;

namespace engine
{
    /// <summary>
    /// A step of the synchronisation, as raised by Sync.SynchroStep: its number (-1 when steps
    /// are not counted), two lines of text and the state reached.
    /// </summary>
    public class SynchroEventArgs : EventArgs
    {
        /// <summary>
        /// States of the synchronisation, with every spelling the callers use.
        /// </summary>
        public enum EState
        {
            None,
            OnGoing, Progress = OnGoing, InProgress = OnGoing,
            Notification,
            Authenticate,
            FailAuthenticate,
            ChangePassword,
            CultureChanged,
            Updated,
            PullCompleted,
            Success,
            Complete, End = Complete, END = Complete, EndSync = Complete,
            Stop, StopSync = Stop,
            Error, Fail = Error
        }

        public double Step { get; }
        public string Message1 { get; }
        public string Message2 { get; }
        public EState State { get; }

        /// <summary>
        /// The step asks for a progress display; KeepCurrentValue keeps the value shown so far.
        /// </summary>
        public bool ShowProgress { get; set; }
        public bool KeepCurrentValue { get; set; }

        public SynchroEventArgs(double step, string message1, string message2, EState state)
        {
            Step = step;
            Message1 = message1;
            Message2 = message2;
            State = state;
        }
    }
}

using System;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// Work queued for the next background synchronisation: its title goes to the log, then the
    /// action runs.
    /// </summary>
    public class BackgroundAction
    {
        public string Title { get; set; }

        public Action Action { get; set; }
    }
}

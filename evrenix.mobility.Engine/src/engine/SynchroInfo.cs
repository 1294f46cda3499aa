/*
 * Holds the result of one synchronisation run as settable properties, including flag, message,
 * date, exception text, duration and volume.
 */
using System;

namespace engine
{
    public class SynchroInfo
    {
        public Boolean Resultat { get; set; }
        public string Message { get; set; }

        public DateTime Date { get; set; }
        public string Exception { get; set; }
        public string Url { get; set; }
        public string Utilisateur { get; set; }
        public TimeSpan Duree { get; set; }
        public Int32 Volume { get; set; }
    }
}

/*
 * Plain data holder for one position fix: latitude and longitude always set, nullable accuracy,
 * altitude and speed, a timestamp and a position type.
 */
using System;

namespace dao
{
    public class LocalisationPoint
    {
        public double? Accuracy { get; set; }

        public double? Altitude { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Speed { get; set; }

        public string CodeTypePosition { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public CodeLibelle TypePosition { get; set; }
    }
}

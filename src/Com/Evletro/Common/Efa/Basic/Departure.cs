/*
 * Holds one departure from a stop as the server's JSON gives it: the line, planned and real-time
 * times, planned and current platform, the monitored and cancelled flags, and notes; Notes starts
 * as an empty list.
 */
using System;
using System.Collections.Generic;

namespace Com.Evletro.Common.Efa.Basic
{
    public class Departure
    {
        public Odv DeparturePoint { get; set; }
        public Line Line { get; set; }
        public DateTime PlannedTime { get; set; }
        /// <summary>The real-time estimate; null when the departure is not monitored.</summary>
        public DateTime? RealTime { get; set; }
        public string PlannedPlatform { get; set; }
        public string Platform { get; set; }
        public bool IsRealtimeMonitored { get; set; }
        public bool IsCanceled { get; set; }
        public List<string> Notes { get; set; } = new List<string>();
    }
}

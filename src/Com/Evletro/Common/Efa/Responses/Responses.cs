/*
 * Gives the top-level shapes of the server's JSON answers for departures, trips and a line's stop
 * sequence. Each list starts empty, so an answer without that key yields an empty list.
 */
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Common.Efa.Responses
{
    public class DepartureMonitorResponse
    {
        public List<Departure> Departures { get; set; } = new List<Departure>();
    }

    public class TripResponse
    {
        public List<Trip> Trips { get; set; } = new List<Trip>();
    }

    public class StopSequenceResponse
    {
        public List<Odv> Stops { get; set; } = new List<Odv>();
        public List<Vehicle> Vehicles { get; set; } = new List<Vehicle>();
    }
}

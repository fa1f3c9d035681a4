/*
 * Models a journey answer. A Trip holds its whole-trip tickets and its legs in travel order, and
 * each PartialTrip has its own endpoints, times, line and tickets. TripRequest reads these to
 * decide whether a whole-trip ticket must be built from the legs' fares.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Com.Evletro.Common.Efa.Basic
{
    public class Trip
    {
        public List<Ticket> Tickets { get; set; } = new List<Ticket>();
        public List<PartialTrip> PartialTrips { get; set; } = new List<PartialTrip>();
        public int PartialTripCount => PartialTrips.Count;

        public PartialTrip GetPartialTripAt(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to PartialTripCount - 1.
            return PartialTrips[index];
        }

        public bool HasPartialTripTickets()
        {
            // True when at least one leg carries a ticket, and false for a trip without legs.
            return PartialTrips.Exists(p => p.Tickets.Count > 0);
        }
    }

    public class PartialTrip
    {
        public Odv Origin { get; set; }
        public Odv Destination { get; set; }
        public DateTime DepartureTime { get; set; }
        public DateTime ArrivalTime { get; set; }
        public Line Line { get; set; } = new Line();
        public List<Ticket> Tickets { get; set; } = new List<Ticket>();
        public bool IsArtificialInterchange { get; set; }
        /// <summary>A walk or another leg without public transport.</summary>
        public bool IsIndividualTransport { get; set; }
    }

    public class Ticket
    {
        public string Name { get; set; }
        public string Key { get; set; }
        public string Uid { get; set; }
        /// <summary>ADULT, CHILD, ...</summary>
        public string Person { get; set; }
        /// <summary>In euro; negative when no price is known.</summary>
        public double Fare { get; set; }
        /// <summary>
        /// The invariant culture keeps a decimal point whatever the device language, so 2.5 gives
        /// "€2.50" and -1 gives "€-1.00".
        /// </summary>
        public string FormattedFare => "€" + Fare.ToString("0.00", CultureInfo.InvariantCulture);
        /// <summary>A total built by the app rather than sent by the server.</summary>
        public bool IsArtificialTicket { get; set; }
    }
}

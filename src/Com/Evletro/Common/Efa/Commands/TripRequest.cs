/*
 * Asks the server for trips between two points. Once the JSON is read, each trip that has no
 * ticket of its own but does have priced legs gets the tickets that the app's TicketingCustomizer
 * builds for the whole trip.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;

namespace Com.Evletro.Common.Efa.Commands
{
    public class TripRequest : EfaRequest<Responses.TripResponse>
    {
        private readonly string _origin;
        private readonly string _destination;

        public TripRequest(string origin, string destination)
        {
            _origin = origin;
            _destination = destination;
        }

        protected override string PathAndQuery => "trips?origin=" + Escape(_origin) + "&destination=" + Escape(_destination);

        /// <summary>
        /// The trips; one priced only per leg gets the customizer's whole-trip ticket.
        /// </summary>
        public override async Task<Responses.TripResponse> Execute()
        {
            Responses.TripResponse response = await base.Execute();
            foreach (Trip trip in response.Trips)
            {
                // Maps a leg index to that leg's tickets, for priced legs only. For example, legs
                // 0 and 2 priced with a walk at 1 give keys 0 and 2.
                var partialTripTickets = new Dictionary<int, List<Ticket>>();
                for (int i = 0; i < trip.PartialTripCount; i++)
                {
                    if (trip.GetPartialTripAt(i).Tickets.Count > 0)
                    {
                        // Stores the leg's own list reference, so the customizer sees the same
                        // ticket objects the leg holds.
                        partialTripTickets[i] = trip.GetPartialTripAt(i).Tickets;
                    }
                }
                // Trips that the server priced as a whole are left alone, and so are trips with no
                // priced leg at all.
                if (trip.Tickets.Count == 0 && partialTripTickets.Count > 0)
                {
                    // Needs AppConfig.Instance and its Ticketing_Customizer to be set before any
                    // trip request runs.
                    trip.Tickets.AddRange(AppConfig.Instance.Ticketing_Customizer.GetArtificialTicketForTheWholeTrip(trip, partialTripTickets));
                }
            }
            return response;
        }
    }
}

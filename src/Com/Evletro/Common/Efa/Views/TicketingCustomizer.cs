using System.Collections.Generic;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Common.Efa.Views
{
    /// <summary>
    /// The app's fare rules: which ticket stands for a trip and how it is shown.
    /// </summary>
    public abstract class TicketingCustomizer
    {
        public abstract Ticket CreateEmptyTripTicket();

        public abstract Ticket GetMostImportantTicket(Trip trip);

        /// <summary>Tickets for the whole trip built from the fares of its legs (leg index to tickets).</summary>
        public abstract List<Ticket> GetArtificialTicketForTheWholeTrip(Trip trip, Dictionary<int, List<Ticket>> partialTripTickets);

        public abstract Layout<View> GetTicketInfoForTripOverview(Trip trip, ICommand ticketButtonClickedCommand);

        public abstract Layout<View> GetTicketInfoForTripDetailOverview(Trip trip, ICommand ticketButtonClickedCommand);

        /// <summary>The ticket's name with its fare, e.g. "Leap Card €2.00".</summary>
        public virtual string GetTicketToDisplayTextForOverview(Ticket ticket)
        {
            return ticket.Name + " " + ticket.FormattedFare;
        }
    }
}

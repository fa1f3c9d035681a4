/*
 * Checks how trips are priced. One test runs the trip planner through the host and reads fares and
 * the detail summary. The others feed hand-built trips, legs and tickets to the ticketing
 * customizer: merging legs by shared tickets, Leap Card and cash summaries, the most important
 * ticket, and the fare lines for overview and detail.
 */
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using PlatformHost;
using SyveRio.Views;
using Xamarin.Forms;
using Xunit;

namespace VelnoLin.Tests
{
    public class TicketingTests
    {
        /// <summary>
        /// Exposes the two protected summary builders so the tests can call them.
        /// </summary>
        private class Customizer : RalsatoTicketingCustomizer
        {
            public Ticket LeapCard(Trip trip) => CreateSummarizedLeapCard(trip);
            public Ticket Cash(Trip trip) => CreateSummarizedSingleTicket(trip);
        }

        /// <summary>
        /// Counts stops across all tests, so every Stop gets a new id: s1, s2, and so on.
        /// </summary>
        private static int _stops;
        private static readonly Customizer Rules = new Customizer();

        private static Ticket Leap(double fare, string person = "ADULT") => new Ticket { Name = "Leap Card", Person = person, Fare = fare };
        private static Ticket Cash(double fare) => new Ticket { Name = "Single Ticket", Person = "ADULT", Fare = fare };
        private static Odv Stop() => new Odv { Id = "s" + ++_stops };
        /// <summary>
        /// A public transport leg with mot type 5 carrying the given tickets. Walk gives an
        /// individual-transport leg with no line and no tickets.
        /// </summary>
        private static PartialTrip Leg(params Ticket[] tickets) => new PartialTrip { Origin = Stop(), Destination = Stop(), Line = new Line { MotType = 5 }, Tickets = tickets.ToList() };
        private static PartialTrip Walk() => new PartialTrip { Origin = Stop(), Destination = Stop(), IsIndividualTransport = true };
        private static Trip Trip(Ticket[] tickets, params PartialTrip[] legs) => new Trip { Tickets = tickets.ToList(), PartialTrips = legs.ToList() };

        /// <summary>
        /// Joins the label texts under an element depth-first with "|", dropping empty texts. For
        /// example, " from €2.00" for a single label.
        /// </summary>
        private static string Texts(Element element) => string.Join("|", element.LogicalChildren.SelectMany(child => child is Label label ? new[] { label.Text } : new[] { Texts(child) }).Where(t => t != ""));

        [Fact]
        public void TripPlannerShowsFaresAndTheDetailSummary()
        {
            Host host = TestApp.Start();
            host.Run("menu");
            host.Run("tap 2");
            host.Run("type 1 central");
            string trips = host.Run("type 2 harbour");

            Assert.Contains(" from €2.00", trips);
            Assert.Contains(" from €2.50", trips);
            Assert.Contains(" from €1.50", trips);
            // Tapping the trip priced from €1.50 raises an alert listing the trip's tickets with
            // their fares.
            Assert.Contains("(alert) Tickets: Leap Card, ADULT: €1.50\nSingle Ticket, ADULT: €2.00", TestApp.Tap(host, trips, " from €1.50"));
            string detail = TestApp.Tap(host, trips, "  2 > 14");
            Assert.Contains("FARES SUMMARY\n[image shopping_cart]\n[image leap]\n€1.50\nCash €2.00", detail);
            Assert.Contains("Market Square", detail);
        }

        [Fact]
        public void MergeJoinsRunsOfLegsThatShareTicketInstances()
        {
            Ticket t1 = Leap(1), t2 = Cash(2), t3 = Leap(3);

            // Legs merge only while they carry the same ticket instances. Two legs with t1 and t2
            // form one group, and the leg with t3 starts another.
            var shared = Rules.GetMergedPartialTripsByTickets(Trip(new Ticket[0], Leg(t1, t2), Leg(t1, t2), Leg(t3)));
            Assert.Equal(new[] { new[] { t1, t2 }, new[] { t3 } }, shared.Select(p => p.Tickets.ToArray()));
            // A walk between two legs with t1 does not split them. A later leg carrying only t1
            // joins a leg with t1 and t2, but a later leg with t1 and t2 after a t1 leg stays
            // separate.
            Assert.Single(Rules.GetMergedPartialTripsByTickets(Trip(new Ticket[0], Leg(t1), Walk(), Leg(t1))));
            Assert.Single(Rules.GetMergedPartialTripsByTickets(Trip(new Ticket[0], Leg(t1, t2), Leg(t1))));
            Assert.Equal(2, Rules.GetMergedPartialTripsByTickets(Trip(new Ticket[0], Leg(t1), Leg(t1, t2))).Count);
            var unpriced = Rules.GetMergedPartialTripsByTickets(Trip(new Ticket[0], Leg(), Leg(t1)));
            // A leg without tickets stays its own group with zero tickets.
            Assert.Equal(new[] { 0, 1 }, unpriced.Select(p => p.Tickets.Count));
        }

        [Fact]
        public void SummariesTakeTheFirstTripTicketOrSumEveryLeg()
        {
            TestApp.Start();

            // From trip tickets, the child ticket is skipped and the first adult Leap Card, fare
            // 2, is taken.
            Assert.Equal(2, Rules.LeapCard(Trip(new[] { Leap(1, "CHILD"), Leap(2), Leap(3) }, Leg())).Fare);
            var perLeg = Trip(new Ticket[0], Leg(Leap(1), Cash(2)), Walk(), Leg(Leap(1.5), Cash(2.5)));
            // With no trip tickets, each leg's fares are summed and the walk adds nothing: Leap 1
            // + 1.5 = 2.5, cash 2 + 2.5 = 4.5.
            Assert.Equal(2.5, Rules.LeapCard(perLeg).Fare);
            Assert.Equal(4.5, Rules.Cash(perLeg).Fare);
            var legWithoutLeap = Trip(new Ticket[0], Leg(Leap(1)), Leg(Cash(2)));
            // One leg lacking the ticket kind makes that summary null.
            Assert.Null(Rules.LeapCard(legWithoutLeap));
            Assert.Null(Rules.Cash(legWithoutLeap));
            // On a leg, the child fare of 0.5 is again skipped for the adult 1.
            Assert.Equal(1, Rules.LeapCard(Trip(new Ticket[0], Leg(Leap(0.5, "CHILD"), Leap(1)))).Fare);
            var artificial = Leap(9);
            artificial.IsArtificialTicket = true;
            // The artificial trip ticket of 9 is ignored, so the leg's fare of 1 is used.
            Assert.Equal(1, Rules.LeapCard(Trip(new[] { artificial }, Leg(Leap(1)))).Fare);
        }

        [Fact]
        public void MostImportantAndArtificialTickets()
        {
            TestApp.Start();
            Ticket child = Leap(0.5, "CHILD"), adult = Leap(2);

            Assert.Same(child, Rules.GetMostImportantTicket(Trip(new[] { child }, Leg())));
            // The adult Leap Card is chosen over both the cash ticket and the child ticket.
            Assert.Same(adult, Rules.GetMostImportantTicket(Trip(new[] { Cash(3), adult, child }, Leg())));
            // The single whole-trip ticket of 2.5 matches the cheapest ticket of each leg summed,
            // 1 + 1.5, with the walk skipped.
            var whole = Rules.GetArtificialTicketForTheWholeTrip(Trip(new Ticket[0], Leg(Leap(1), Cash(2)), Walk(), Leg(Cash(1.5))), null).Single();
            Assert.Equal(2.5, whole.Fare);
            Assert.True(whole.IsArtificialTicket);
            // A leg without tickets means no whole-trip ticket at all.
            Assert.Empty(Rules.GetArtificialTicketForTheWholeTrip(Trip(new Ticket[0], Leg(Leap(1)), Leg()), null));
        }

        [Fact]
        public void OverviewShowsTheFareOrWhyThereIsNone()
        {
            TestApp.Start();
            var config = AppConfig.Instance;
            var priced = Trip(new[] { Cash(3), Leap(2) }, Leg());
            var ferry = Leg();
            // A leg with mot type 105 and no tickets hides the ticket info, while an ordinary leg
            // without tickets shows "Fare not available".
            ferry.Line.MotType = 105;

            // By default the lower fare, the Leap Card's 2, is shown. Setting the single-ticket
            // identifier switches it to the cash fare of 3. Showing unit names replaces "from"
            // with the ticket name, and turning the ticket view off gives null.
            Assert.Equal(" from €2.00", Texts(Rules.GetTicketInfoForTripOverview(priced, null)));
            Assert.False(Rules.GetTicketInfoForTripOverview(Trip(new Ticket[0], ferry), null).IsVisible);
            Assert.Equal("Fare not available", Texts(Rules.GetTicketInfoForTripOverview(Trip(new Ticket[0], Leg()), null)));
            config.Ticket_SingleTicketIdentifier = "Single Ticket";
            Assert.Equal(" from €3.00", Texts(Rules.GetTicketInfoForTripOverview(priced, null)));
            config.TripView_ShowTicketsUnitName = true;
            Assert.Equal("Single Ticket €3.00", Texts(Rules.GetTicketInfoForTripOverview(priced, null)));
            config.TripView_ShowTicketView = false;
            Assert.Null(Rules.GetTicketInfoForTripOverview(priced, null));
        }

        [Fact]
        public void DetailNamesPartialFaresWhenOnlyLegsHaveTickets()
        {
            TestApp.Start();

            // With no trip tickets but a priced leg, the detail names the fares as partial.
            Assert.Equal("Fares for parts of the trip", Texts(Rules.GetTicketInfoForTripDetailOverview(Trip(new Ticket[0], Leg(Leap(1)), Leg()), null)));
        }
    }
}

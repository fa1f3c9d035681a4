/*
 * Builds the ticket views for a trip: a one-line price label for the trip overview and a
 * fare-summary grid for the trip detail. Fares are classified by ticket name or Uid into leap-card
 * and single (cash) tickets. Trip-level tickets are used first; otherwise consecutive
 * public-transport legs that share the same tickets are merged into one leg by
 * GetMergedPartialTripsByTickets, and the per-leg fares are summed.
 * GetTicketInfoForTripDetailOverview depends on FillTicketSummaryViewForTrip, which depends on the
 * two summarizers, which depend on the merge and the classifiers.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Views;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using System.Windows.Input;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Views;

namespace SyveRio.Views
{
    /// <summary>
    /// Ticketing customizer whose leap-card and single-ticket rules decide which fares the trip
    /// views show.
    /// </summary>
    public class RalsatoTicketingCustomizer : TicketingCustomizer
    {
        /// <summary>
        /// Template every summarized ticket starts from: an adult single ticket with fare 0, so the
        /// callers can add leg fares onto it.
        /// </summary>
        public override Ticket CreateEmptyTripTicket()
        {
            return new Ticket { Name = I18n.Get("Ticket_SINGLE_TICKET"), Key = "SINGLE_TICKET", Person = "ADULT", Fare = 0 };
        }

        /// <summary>
        /// Returns one leap-card fare for the trip, or null. The first non-child leap card in
        /// trip.Tickets is used as is. If there is none, the first non-child leap card of each
        /// merged public-transport leg is added up, for example 2.00 + 1.50 = 3.50, and the name,
        /// key and Uid come from the last leg that matched.
        /// </summary>
        protected Ticket CreateSummarizedLeapCard(Trip trip)
        {
            Ticket tripTicket = CreateEmptyTripTicket();

            List<PartialTrip> mergedPartialTrips = GetMergedPartialTripsByTickets(trip);
            bool hasLeapCard = false;

            //use trip tickets if available
            if (trip.Tickets != null && trip.Tickets.Count > 0)
            {
                foreach (Ticket ticket in trip.Tickets)
                {
                    // Child tickets are skipped, and break keeps only the first match, so a trip
                    // ticket list never adds up more than one fare.
                    if (IsLeapCard(ticket) && !ticket.Person.Equals("CHILD"))
                    {
                        hasLeapCard = true;
                        tripTicket.Name = ticket.Name;
                        tripTicket.Key = ticket.Key;
                        tripTicket.Uid = ticket.Uid;
                        tripTicket.Fare += ticket.Fare;
                        break;
                    }
                }
            }
            // Falls back to per-leg pricing only when the trip-level list gave no leap card.
            if (!hasLeapCard)
            {
                foreach (PartialTrip partialTrip in mergedPartialTrips)
                {
                    if (!partialTrip.IsArtificialInterchange && !partialTrip.IsIndividualTransport)
                    {
                        if (partialTrip.Tickets.Count > 0)
                        {
                            // Reset for each leg, so a match on an earlier leg cannot cover a
                            // later one.
                            hasLeapCard = false;
                            foreach (Ticket ticket in partialTrip.Tickets)
                            {
                                if (IsLeapCard(ticket) && !ticket.Person.Equals("CHILD"))
                                {
                                    hasLeapCard = true;
                                    tripTicket.Name = ticket.Name;
                                    tripTicket.Key = ticket.Key;
                                    tripTicket.Uid = ticket.Uid;
                                    tripTicket.Fare += ticket.Fare;
                                    break;
                                }
                            }
                            // A single priced leg that has no leap card makes the whole trip
                            // summary null, because a partial sum would understate the fare.
                            if (hasLeapCard) continue;
                            return null;
                        }
                        // A public-transport leg with no tickets at all also gives null rather
                        // than a partial sum.
                        return null;
                    }
                }

            }
            return tripTicket;
        }
        
        /// <summary>
        /// Same algorithm as CreateSummarizedLeapCard, but it matches single tickets. Here the
        /// merge runs only when the trip-level list has no match.
        /// </summary>
        protected Ticket CreateSummarizedSingleTicket(Trip trip)
        {
            Ticket tripTicket = CreateEmptyTripTicket();

            bool hasSingleTicket = false;

            //use trip tickets if available
            if (trip.Tickets != null && trip.Tickets.Count > 0)
            {
                foreach (Ticket ticket in trip.Tickets)
                {
                    if (IsSingleTicket(ticket) && !ticket.Person.Equals("CHILD"))
                    {
                        hasSingleTicket = true;
                        tripTicket.Name = ticket.Name;
                        tripTicket.Key = ticket.Key;
                        tripTicket.Uid = ticket.Uid;
                        tripTicket.Fare += ticket.Fare;
                        break;
                    }
                }
            }


            if (!hasSingleTicket)
            {
                List<PartialTrip> mergedPartialTrips = GetMergedPartialTripsByTickets(trip);

                foreach (PartialTrip partialTrip in mergedPartialTrips)
                {
                    if (!partialTrip.IsArtificialInterchange && !partialTrip.IsIndividualTransport)
                    {
                        if (partialTrip.Tickets.Count > 0)
                        {
                            hasSingleTicket = false;
                            foreach (Ticket ticket in partialTrip.Tickets)
                            {
                                if (IsSingleTicket(ticket) && !ticket.Person.Equals("CHILD"))
                                {
                                    hasSingleTicket = true;
                                    tripTicket.Name = ticket.Name;
                                    tripTicket.Key = ticket.Key;
                                    tripTicket.Uid = ticket.Uid;
                                    tripTicket.Fare += ticket.Fare;
                                    break;
                                }
                            }
                            if (hasSingleTicket) continue;
                            return null;
                        }
                        return null;
                    }
                }
            }
            return tripTicket;
        }

        /// <summary>
        /// Builds the detail fare row. Row 1 of mainGrid holds the fares; row 0 holds the "FARES
        /// SUMMARY" label when summed fares are shown.
        /// </summary>
        public Grid FillTicketSummaryViewForTrip(Trip trip)
        {
            // Row 0 is reserved for the summary label and row 1 holds faresGrid. Column 0 of
            // faresGrid always holds the cart icon.
            Grid mainGrid = new Grid();
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.BackgroundColor = Color.White;

            //create grid for fares
            Grid faresGrid = new Grid();
            faresGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            faresGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            faresGrid.SetValue(Grid.ColumnProperty, 0);
            faresGrid.SetValue(Grid.RowProperty, 1);

            // Trip-level tickets exist; the summaries below may still come from per-leg fares,
            // because both summarizers fall back to the merged legs.
            if (trip.Tickets.Count > 0)
            {
                Label summaryFaresLabel = new Label { Text = "FARES SUMMARY" };
                summaryFaresLabel.Margin = EvletroThickness.Thickness(10, 10, 0, 10);

                // The label heads the fares, in row 0 of mainGrid.
                summaryFaresLabel.SetValue(Grid.ColumnProperty, 0);
                summaryFaresLabel.SetValue(Grid.RowProperty, 0);

                Image icon = new Image { HeightRequest = 20, WidthRequest = 20, Margin = EvletroThickness.Thickness(20, 10, 5, 10), Source = ImageHelper.GetImageSource("shopping_cart") };
                icon.SetValue(Grid.ColumnProperty, 0);
                icon.SetValue(Grid.RowProperty, 0);
                faresGrid.Children.Add(icon);

                Ticket leapCard = CreateSummarizedLeapCard(trip);
                Ticket cashFare = CreateSummarizedSingleTicket(trip);
                // If neither summary exists, the code falls through and returns faresGrid holding
                // only the cart icon in row 1, with no summary label. The later branch cannot run,
                // because it needs an empty ticket list.
                if (cashFare != null || leapCard != null)
                {
                    if (leapCard != null)
                    {
                        faresGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        Image leapIcon = new Image { HeightRequest = 20, WidthRequest = 50, Margin = EvletroThickness.Thickness(0, 10, 5, 10), Source = ImageHelper.GetImageSource("leap") };
                        // Column positions: icon 0, smart-card logo 1, smart-card fare 2, then cash
                        // in the last column, 3, or 1 without a smart-card fare.
                        leapIcon.SetValue(Grid.ColumnProperty, 1);
                        leapIcon.SetValue(Grid.RowProperty, 0);
                        faresGrid.Children.Add(leapIcon);

                        faresGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        Label leapLabel = new Label { Text = leapCard.FormattedFare };
                        leapLabel.Margin = EvletroThickness.Thickness(0, 10, 5, 10);
                        leapLabel.SetValue(Grid.ColumnProperty, 2);
                        leapLabel.SetValue(Grid.RowProperty, 0);
                        faresGrid.Children.Add(leapLabel);
                    }
                    if (cashFare != null)
                    {
                        faresGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        Label cashLabel = new Label { Text = "Cash " + cashFare.FormattedFare };
                        cashLabel.Margin = EvletroThickness.Thickness(0, 10, 5, 10);
                        // ColumnDefinitions starts with 1 entry. A leap card adds 2 and cash adds
                        // 1, so Count - 1 is 4 - 1 = 3 with a leap card, or 2 - 1 = 1 without one.
                        cashLabel.SetValue(Grid.ColumnProperty, faresGrid.ColumnDefinitions.Count - 1);
                        cashLabel.SetValue(Grid.RowProperty, 0);
                        faresGrid.Children.Add(cashLabel);
                    }
                    
                    // The summary label is added only on this path, so it appears only when at
                    // least one fare was shown.
                    mainGrid.Children.Add(summaryFaresLabel);
                    mainGrid.Children.Add(faresGrid);

                    return mainGrid;
                }
            }

            // Show that at least one trip part is a cart with fares
            if (trip.HasPartialTripTickets() && trip.Tickets.Count == 0)
            {
                // Nothing has been added to faresGrid on this path, so Clear leaves it empty
                // before the cart icon and the localized partial-fares text are added.
                faresGrid.Children.Clear();

                Image icon = new Image { HeightRequest = 20, WidthRequest = 20, Margin = EvletroThickness.Thickness(0, 10, 5, 10), Source = ImageHelper.GetImageSource("shopping_cart") };
                icon.SetValue(Grid.ColumnProperty, 0);
                icon.SetValue(Grid.RowProperty, 0);
                faresGrid.Children.Add(icon);

                Label pricePleaseCallHelpLineLabel = new Label { Margin = EvletroThickness.Thickness(0, 10, 5, 10), Text = I18n.Get("Tickets.PartialFaresAvailable") };
                pricePleaseCallHelpLineLabel.SetValue(Grid.ColumnProperty, 1);
                pricePleaseCallHelpLineLabel.SetValue(Grid.RowProperty, 0);
                faresGrid.Children.Add(pricePleaseCallHelpLineLabel);
            }

            // Reached on the fallback paths; faresGrid is added even when it is empty, so the
            // caller always gets a grid.
            mainGrid.Children.Add(faresGrid);


          

            return mainGrid;
        }


        /// <summary>
        /// Picks the lowest adult fare among leap-card and single tickets. It returns null for an
        /// empty list or when no ticket qualifies. Other persons are excluded here, unlike the
        /// summarizers, which exclude only CHILD.
        /// </summary>
        protected Ticket GetCheapestSingleOrLeapTicket(List<Ticket> tickets)
        {
            Ticket cheapestTicket = null;
            foreach (Ticket ticket in tickets)
            {
                if (ticket.Person.Equals("ADULT"))
                {
                    if (IsLeapCard(ticket) || IsSingleTicket(ticket)) 
                    {
                        // Strict greater-than keeps the first ticket on equal fares: for leap
                        // 3.00, single 2.50 and single 2.50, the first 2.50 ticket is returned.
                        if (cheapestTicket == null || cheapestTicket.Fare > ticket.Fare)
                        {
                            cheapestTicket = ticket;
                        }
                    }
                }
            }
            return cheapestTicket;
        }

        /// <summary>
        /// Because we now have two different ticket storage positions (some are stored in trip.Tickets, others are stored in trip.partialTrip.Tickets) this method gives all
        /// necessary fares to display - so they are summarized in one trip
        /// </summary>
        /// <returns>The partial trips with summarized ticket data</returns>
        /// <param name="trip">Trip.</param>
        public List<PartialTrip> GetMergedPartialTripsByTickets(Trip trip)
        {
            // Legs are scanned in order. summarizedPartialTrip is the open merge group; it takes
            // its origin, mode values and tickets from its first leg and is closed when the next
            // public-transport leg does not repeat those tickets.
            List<PartialTrip> mergedPartialTrips = new List<PartialTrip>();
            PartialTrip summarizedPartialTrip = null;

            for (int i = 0; i < trip.PartialTripCount; i++)
            {
                PartialTrip partialTrip = trip.GetPartialTripAt(i);
                // Next is the next public-transport leg: an interchange or walking leg between two
                // legs is skipped, so it does not end the merge.
                PartialTrip nextPartialTrip = null;

                for (int j = i + 1; j < trip.PartialTripCount && nextPartialTrip == null; j++)
                {
                    if (!trip.GetPartialTripAt(j).IsArtificialInterchange && !trip.GetPartialTripAt(j).IsIndividualTransport)
                    {
                        nextPartialTrip = trip.GetPartialTripAt(j);
                    }
                }

                // Interchange and individual-transport legs are never added to the result, so
                // callers see only public-transport legs.
                if (!partialTrip.IsArtificialInterchange && !partialTrip.IsIndividualTransport)
                {
                    // The previous leg's look-ahead closes any open group when this leg has no
                    // tickets, so no group is open here and the leg is added unchanged.
                    if (partialTrip.Tickets.Count == 0)
                    {
                        mergedPartialTrips.Add(partialTrip);
                    }
                    else
                    {
                        // Opens a group; a leg that joins a group that is already open adds none
                        // of its own tickets.
                        if (summarizedPartialTrip == null)
                        {
                            summarizedPartialTrip = new PartialTrip();
                            summarizedPartialTrip.Origin = partialTrip.Origin;

                            summarizedPartialTrip.Line.MotCode = partialTrip.Line.MotCode;
                            summarizedPartialTrip.Line.MotType = partialTrip.Line.MotType;

                            foreach (Ticket ticket in partialTrip.Tickets)
                            {
                                summarizedPartialTrip.Tickets.Add(ticket);
                            }
                        }

                        // The next leg joins the group only if its tickets, index by index, equal
                        // the first tickets of the group. For a group [t1, t2], a next leg [t1] or
                        // [t1, t2] joins, while [t3] or [t2, t1] closes the group.
                        bool summarizePartialTrip = true;

                        if (nextPartialTrip != null)
                        {
                            if (nextPartialTrip.Tickets.Count == 0)
                            {
                                // A next leg without tickets cannot share the fare, so the group
                                // ends here.
                                summarizePartialTrip = false;
                            }
                            else
                            {
                                for (int k = 0; k < nextPartialTrip.Tickets.Count; k++)
                                {
                                    Ticket nextTicket = nextPartialTrip.Tickets[k];

                                    if (summarizedPartialTrip.Tickets.Count <= k || summarizedPartialTrip.Tickets[k] != nextTicket)
                                    {
                                        summarizePartialTrip = false;
                                        break;
                                    }
                                }
                            }
                        }

                        // The group closes at the last leg of the trip or before a leg with
                        // different tickets, taking this leg's destination.
                        if (nextPartialTrip == null || !summarizePartialTrip)
                        {
                            summarizedPartialTrip.Destination = partialTrip.Destination;
                            mergedPartialTrips.Add(summarizedPartialTrip);
                            // Only when this leg starts at the group's own origin, as for a group
                            // of one leg, does the group take this leg's whole Line. Otherwise it
                            // keeps the first leg's mode code and type.
                            if (partialTrip.Origin.EqualsIgnoreName(summarizedPartialTrip.Origin))
                            {
                                summarizedPartialTrip.Line = partialTrip.Line;
                            }
                            // Clearing the group lets the next priced leg open a new one.
                            summarizedPartialTrip = null;
                        }
                    }
                }
            }
            // When the whole trip collapses to one leg without tickets, a copy of that leg gets the
            // trip-level tickets, leaving the trip's own leg unchanged. The per-leg loops can then
            // price it.
            if (mergedPartialTrips.Count == 1 && mergedPartialTrips[0].Tickets.Count < 1)
            {
                //trip without tickets
                PartialTrip partialTrip = mergedPartialTrips[0];
                mergedPartialTrips[0] = new PartialTrip { Origin = partialTrip.Origin, Destination = partialTrip.Destination, Line = partialTrip.Line };
                mergedPartialTrips[0].Tickets.AddRange(trip.Tickets);
            }
            return mergedPartialTrips;
        }

        /// <summary>
        /// A ticket counts as a leap card by its name or by a Uid in a fixed set. Artificial
        /// tickets never count, so a sum built by GetArtificialTicketForTheWholeTrip is not
        /// classified again.
        /// </summary>
        public bool IsLeapCard(Ticket t)
        {
            if (t.IsArtificialTicket)
            {
                return false;
            }
            if (t.Name.Equals("Leap Card") || t.Name.Equals("flat fare leap") || 
                (t.Uid != null && (t.Uid.Equals("5") || t.Uid.Equals("6") || t.Uid.Equals("7") || t.Uid.Equals("8")
                    || t.Uid.Equals("11") || t.Uid.Equals("12") || t.Uid.Equals("18") || t.Uid.Equals("21") || t.Uid.Equals("22")
                    || t.Uid.Equals("25") || t.Uid.Equals("26") || t.Uid.Equals("32"))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsLeapCard with a different name pair and Uid set. The sets do not overlap,
        /// so no ticket is both.
        /// </summary>
        public bool IsSingleTicket(Ticket t)
        {
            if (t.IsArtificialTicket)
            {
                return false;
            }
            if (t.Name.Equals("Single Ticket") || t.Name.Equals("flat fare cash") ||
                (!string.IsNullOrEmpty(t.Uid) && (t.Uid.Equals("1") || t.Uid.Equals("2") || t.Uid.Equals("3") || t.Uid.Equals("4")
                   || t.Uid.Equals("9") || t.Uid.Equals("10") || t.Uid.Equals("17") || t.Uid.Equals("19") || t.Uid.Equals("20")
                   || t.Uid.Equals("23") || t.Uid.Equals("24") || t.Uid.Equals("31"))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when the ticket view is disabled by config. Otherwise it returns a
        /// horizontal layout, possibly hidden, holding the price label and an optional cart icon.
        /// </summary>
        public override Layout<View> GetTicketInfoForTripOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {
            if (!AppConfig.Instance.TripView_ShowTicketView) return null;

            StackLayout ticketInfoLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            ticketInfoLayout.HorizontalOptions = LayoutOptions.Center;

            Label ticketText = new Label() { VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            ticketText.Style = Application.Current.Resources["LabelMediumStyle"] as Style;
            ticketText.SetAutomationProperties("TicketInfo.Label.TicketInfo");
            ticketInfoLayout.Children.Add(ticketText);

            if (trip.Tickets.Count > 0)
            {
                Ticket mostImportantTicket = null;
                // A configured identifier selects the displayed ticket by exact name only; if no
                // name matches, the label is left empty.
                if (AppConfig.Instance.Ticket_SingleTicketIdentifier != null)
                {
                    foreach (var ticket in trip.Tickets)
                    {
                        if (ticket.Name.Equals(AppConfig.Instance.Ticket_SingleTicketIdentifier))
                        {
                            mostImportantTicket = ticket;
                            break;
                        }
                    }
                }
                else
                {
                    mostImportantTicket = GetMostImportantTicket(trip);
                }
                

                // Negative fares are not shown, and neither the cart icon nor the tap handler is
                // added for them.
                if (mostImportantTicket != null && mostImportantTicket.Fare >= 0)
                {
                    if (AppConfig.Instance.TripView_ShowTicketsUnitName)
                    {
                        ticketText.Text = GetTicketToDisplayTextForOverview(mostImportantTicket);
                    }
                    else
                    {
                        if (AppConfig.Instance.TripView_ShowTicketButton) 
                        {
                            ticketText.Text = " " + I18n.Get("ticket_price_from") + " " + mostImportantTicket.FormattedFare;    
                        }
                        else
                        {
                            // Differs from the button case only by two trailing spaces after the
                            // fare.
                            ticketText.Text = " " + I18n.Get("ticket_price_from") + " " + mostImportantTicket.FormattedFare + "  ";
                        }                          
                    }

                    if (AppConfig.Instance.TripView_ShowShoppingCartIcon)
                    {
                        Image alertImage = new Image { Source = ImageHelper.GetImageSource("shopping_cart", true), VerticalOptions = LayoutOptions.Center , HeightRequest = 20, WidthRequest = 20, Margin = EvletroThickness.Thickness(4, 0, 0, 0)};
                        alertImage.SetAutomationProperties("TicketInfo.Image.ShoppingCart");
                        ticketInfoLayout.Children.Add(alertImage);
                    }

                    // The tap command is attached to the whole layout and only when a price is
                    // shown.
                    TapGestureRecognizer labelOnTouchDown = new TapGestureRecognizer { Command = ticketButtonClickedCommand };
                    ticketInfoLayout.GestureRecognizers.Add(labelOnTouchDown);
                }
                else
                {
                    ticketText.Text = "";
                }
            }
            else
            {
                if (trip.PartialTripCount > 0)
                {
                    // With no trip tickets, a trip whose first leg is individual transport or has
                    // a mode value of 105 shows no ticket info at all.
                    if (trip.PartialTrips[0].Line.MotTypeOrCode == 105 || trip.PartialTrips[0].IsIndividualTransport)
                    {
                        ticketInfoLayout.IsVisible = false;
                        return ticketInfoLayout;
                    }
                }

                if (AppConfig.Instance.TripView_ShowTicketButton)
                {
                    // The layout holds only ticketText at this point, so after clearing and
                    // re-adding it, that label stays the only child.
                    ticketInfoLayout.Children.Clear();
                    ticketText.Text = I18n.Get("Ticket_NotAvailable");
                    ticketInfoLayout.Children.Add(ticketText);
                }
                else
                {
                    ticketInfoLayout.IsVisible = false;
                }
            }

            return ticketInfoLayout;
        }

        public override Layout<View> GetTicketInfoForTripDetailOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {

            // The detail view always gets a grid, even an empty one, so a tap handler can be
            // attached in every case.
            Grid ticketSummary = FillTicketSummaryViewForTrip(trip);

            TapGestureRecognizer labelOnTouchDown = new TapGestureRecognizer { Command = ticketButtonClickedCommand };
            ticketSummary.GestureRecognizers.Add(labelOnTouchDown);

            // Replaces the white background set while building the grid.
            ticketSummary.BackgroundColor = Color.LightGray;

            return ticketSummary;
        }

        public override Ticket GetMostImportantTicket(Trip trip)
        {
            Ticket ticket;
            // A single trip ticket is returned whatever its person or type; for any other count,
            // only adult leap-card or single tickets can be chosen.
            if (trip.Tickets != null && trip.Tickets.Count == 1)
            {
                ticket = trip.Tickets[0];

            }
            else
            {
                ticket = GetCheapestSingleOrLeapTicket(trip.Tickets);
            }
            return ticket;
        }

        /// <summary>
        /// Builds one artificial whole-trip ticket whose fare is the sum of the cheapest adult
        /// leap-card or single fare of each merged leg.
        /// </summary>
        public override List<Ticket> GetArtificialTicketForTheWholeTrip(Trip trip, Dictionary<int, List<Ticket>> partialTripTickets)
        {
            List<Ticket> artificialTickets = new List<Ticket>();
            // The empty ticket comes from the configured customizer, so its name and key follow
            // that customizer rather than this class's override.
            Ticket artificialTicket = AppConfig.Instance.Ticketing_Customizer.CreateEmptyTripTicket();
            List<PartialTrip> mergedPartialTrips = GetMergedPartialTripsByTickets(trip);
            foreach (PartialTrip partialTrip in mergedPartialTrips)
            {
                if (!partialTrip.IsArtificialInterchange && !partialTrip.IsIndividualTransport)
                {
                    Ticket defaultTicket = GetCheapestSingleOrLeapTicket(partialTrip.Tickets);
                    if (defaultTicket == null)
                    {
                        // One merged leg without a qualifying fare makes the result an empty list,
                        // not a partial sum.
                        return new List<Ticket>();
                    }
                    artificialTicket.Fare += defaultTicket.Fare;
                }
            }
            // The artificial flag makes IsLeapCard and IsSingleTicket reject this ticket. Example:
            // cheapest fares 2.00 and 1.50 give one ticket with fare 3.50.
            artificialTicket.IsArtificialTicket = true;
            artificialTickets.Add(artificialTicket);

            return artificialTickets;
        }

        /// <summary>
        /// Same summing as GetArtificialTicketForTheWholeTrip, but it returns null on a missing fare
        /// and does not mark the ticket as artificial.
        /// </summary>
        private Ticket CreateTripTicketForTrip(Trip trip)
        {
            // Starts from the configured customizer's empty ticket, so a trip without
            // public-transport legs returns it with fare 0.
            Ticket tripTicket = AppConfig.Instance.Ticketing_Customizer.CreateEmptyTripTicket();

            List<PartialTrip> mergedPartialTrips = GetMergedPartialTripsByTickets(trip);
            foreach (PartialTrip partialTrip in mergedPartialTrips)
            {
                if (!partialTrip.IsArtificialInterchange && !partialTrip.IsIndividualTransport)
                {
                    Ticket defaultTicket = GetCheapestSingleOrLeapTicket(partialTrip.Tickets);
                    if (defaultTicket == null)
                    {
                        // Null tells the caller that at least one merged leg has no adult
                        // leap-card or single fare.
                        return null;
                    }
                    tripTicket.Fare += defaultTicket.Fare;
                }
            }

            return tripTicket;
        }
    }
}

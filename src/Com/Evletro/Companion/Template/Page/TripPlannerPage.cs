/*
 * Plans trips between two typed names. Completing either input calls Load, which requests trips
 * only when both names are filled and binds the result to the list. Each row is a TripViewCell
 * showing TimesText and, when the ticketing customizer gives one, a ticket view whose command
 * shows the fares through TicketCommand. A tap on a row pushes TripDetailPage, which reuses
 * TimesText and TicketCommand and lists each partial trip as origin, line and destination.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Commands;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Point;
using Com.Evletro.Companion.Util;
using Com.Evletro.Companion.ViewModels.Point;
using Com.Evletro.Companion.Views;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>Trips from an origin name to a destination name, each with its fare.</summary>
    public class TripPlannerPage : ContentPage
    {
        private readonly OdvInputView _origin = new OdvInputView(I18n.Get("Trip_Origin"));
        private readonly OdvInputView _destination = new OdvInputView(I18n.Get("Trip_Destination"));
        private readonly ListView _list;

        public TripPlannerPage()
        {
            Title = I18n.Get("Menu_TripPlanner");
            // Each cell gets this page so that its ticket command can show the alert on it.
            _list = new ListView { HasUnevenRows = true, ItemTemplate = new DataTemplate(() => new TripViewCell(this)) };
            _list.ItemTapped += (sender, e) => Navigation.PushAsync(new TripDetailPage((Trip)e.Item));
            _origin.Completed += (sender, e) => Load();
            _destination.Completed += (sender, e) => Load();
            Content = new StackLayout { Children = { _origin, _destination, _list } };
        }

        private async void Load()
        {
            var trips = new List<Trip>();
            // If either name is blank, the list is cleared without a request.
            if (!string.IsNullOrWhiteSpace(_origin.Text) && !string.IsNullOrWhiteSpace(_destination.Text))
            {
                trips = (await new TripRequest(_origin.Text, _destination.Text).Execute()).Trips;
            }
            _list.ItemsSource = trips;
        }

        /// <summary>Shows the trip's tickets in an alert.</summary>
        public static ICommand TicketCommand(Xamarin.Forms.Page page, Trip trip)
        {
            // Each ticket becomes one line of the form name, person: fare, and the lines are
            // joined by newlines. The alert has one button, OK.
            return new Command(() => page.DisplayAlert(I18n.Get("Tickets_Title"), string.Join("\n", trip.Tickets.Select(t => t.Name + ", " + t.Person + ": " + t.FormattedFare)), I18n.Get("OK")));
        }

        public static string TimesText(Trip trip)
        {
            return trip.PartialTrips[0].DepartureTime.ToString("HH:mm") + " - " + trip.PartialTrips[trip.PartialTripCount - 1].ArrivalTime.ToString("HH:mm")
                + "  " + string.Join(" > ", trip.PartialTrips.Select(p => p.IsIndividualTransport ? I18n.Get("Trip_Walk") : p.Line.Number));
        }

        private class TripViewCell : ViewCell
        {
            private readonly Xamarin.Forms.Page _page;

            public TripViewCell(Xamarin.Forms.Page page)
            {
                _page = page;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                // The row's view is built here, once the trip is bound, because the template
                // creates the cell before its item is known. A binding context that is not a Trip
                // leaves View as it was.
                if (BindingContext is Trip trip)
                {
                    var layout = new StackLayout { Padding = new Thickness(10, 5), Children = { new Label { Text = TimesText(trip), Style = Application.Current.Resources["LabelMediumStyle"] as Style } } };
                    var ticketInfo = AppConfig.Instance.Ticketing_Customizer.GetTicketInfoForTripOverview(trip, TicketCommand(_page, trip));
                    // The customizer may return null, and then the row shows only the times.
                    if (ticketInfo != null)
                    {
                        layout.Children.Add(ticketInfo);
                    }
                    View = layout;
                }
            }
        }
    }

    /// <summary>A trip's fares and its legs, each from its origin to its destination.</summary>
    public class TripDetailPage : ContentPage
    {
        public TripDetailPage(Trip trip)
        {
            Title = TripPlannerPage.TimesText(trip);
            // The fare view from the customizer comes first, above the legs.
            var layout = new StackLayout { Children = { AppConfig.Instance.Ticketing_Customizer.GetTicketInfoForTripDetailOverview(trip, TripPlannerPage.TicketCommand(this, trip)) } };
            // Each leg adds three rows: its origin with the departure time, its line or the walk
            // text, and its destination with the arrival time. A change stop therefore shows
            // twice, as one leg's destination and the next leg's origin.
            foreach (PartialTrip partialTrip in trip.PartialTrips)
            {
                layout.Children.Add(GetPointView(partialTrip.Origin, partialTrip.DepartureTime.ToString("HH:mm")));
                string line = partialTrip.IsIndividualTransport ? I18n.Get("Trip_Walk") : partialTrip.Line.Number + " " + partialTrip.Line.Direction;
                layout.Children.Add(new Label { Text = "  | " + line, Style = Application.Current.Resources["LabelSmallStyle"] as Style });
                layout.Children.Add(GetPointView(partialTrip.Destination, partialTrip.ArrivalTime.ToString("HH:mm")));
            }
            Content = new ScrollView { Content = layout };
        }

        /// <summary>
        /// A row with the time on the left of an OdvView bound to the app's OdvViewModel for the
        /// point.
        /// </summary>
        private View GetPointView(Odv odv, string time)
        {
            OdvView odvView = OdvView.CreateInstance();
            var viewModel = CompanionAppConfig.Create<OdvViewModel>();
            viewModel.Odv = odv;
            odvView.BindingContext = viewModel;
            return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = time, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 0, 0, 0) }, odvView } };
        }
    }
}

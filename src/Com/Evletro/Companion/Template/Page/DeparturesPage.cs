/*
 * Shows a departure board for a typed stop name. A completed input, a tap on the trailing more
 * row, an app resume or a name passed to the constructor each call Load. Load requests up to
 * _count departures, groups them by departure point id into DepartureGroup sections, and appends
 * one MORE_VIEW row to the last group. A tap on any other row pushes a DepartureDetailPage for
 * that departure. Cells and view models come from CompanionAppConfig.Create, so the app's
 * registered classes stand in for the named ones.
 */
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Commands;
using Com.Evletro.Common.I18n;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.Util;
using Com.Evletro.Companion.ViewModels.Departures;
using Com.Evletro.Companion.ViewModels.Point;
using Com.Evletro.Companion.Views;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The departure board of the stops whose name contains the typed text, grouped by stop.</summary>
    public class DeparturesPage : ContentPage
    {
        private const int PageSize = 10;
        private readonly OdvInputView _input = new OdvInputView(I18n.Get("Departures_StopName"));
        private readonly ListView _list;
        /// <summary>
        /// How many departures the next Load asks for: 10 at first, 20 after one more tap, 30 after
        /// two; a new name resets it.
        /// </summary>
        private int _count = PageSize;

        public DeparturesPage(string stopName = null)
        {
            Title = I18n.Get("Menu_Departures");
            _list = new ListView
            {
                IsGroupingEnabled = true,
                HasUnevenRows = true,
                GroupHeaderTemplate = new DataTemplate(() => CompanionAppConfig.Create<DepartureHeaderViewCell>()),
                ItemTemplate = new DataTemplate(() => new ViewCell { View = CompanionAppConfig.Create<DepartureView>() })
            };
            _list.ItemTapped += (sender, e) =>
            {
                var departure = (DepartureViewModel)e.Item;
                // Only the more row has this type and its Departure is null, so the type must be
                // checked before the departure is used.
                if (departure.ViewType == DepartureViewType.MORE_VIEW)
                {
                    _count += PageSize;
                    Load();
                }
                else
                {
                    Navigation.PushAsync(new DepartureDetailPage(departure.Departure));
                }
            };
            _input.Completed += (sender, e) =>
            {
                _count = PageSize;
                Load();
            };
            // A resume reloads with the current name and count; with an empty input Load just
            // clears the list.
            MessagingCenter.Subscribe<Application>(this, "OnAppResume", app => Load());
            Content = new StackLayout { Children = { _input, _list } };
            // A given name, as FavouritesPage passes, fills the input and loads the board at once.
            if (stopName != null)
            {
                _input.Text = stopName;
                Load();
            }
        }

        private async void Load()
        {
            var groups = new List<DepartureGroup>();
            // A blank or whitespace name makes no request and leaves an empty list.
            if (!string.IsNullOrWhiteSpace(_input.Text))
            {
                var response = await new DepartureMonitorRequest(_input.Text, _count).Execute();
                // GroupBy keeps the order in which each stop id first appears in the response, and
                // each group keeps its departures in response order; the header takes the stop
                // from the group's first departure.
                foreach (var stop in response.Departures.GroupBy(d => d.DeparturePoint.Id))
                {
                    groups.Add(new DepartureGroup(new OdvViewModel { Odv = stop.First().DeparturePoint },
                        stop.Select(d => CompanionAppConfig.Create<DepartureViewModel>(DepartureViewType.DEFAULT, d))));
                }
                // With no departures there is no group, so no more row is added.
                if (groups.Count > 0)
                {
                    // The more row goes only into the last group, so it is the very last row of
                    // the board.
                    groups.Last().Add(CompanionAppConfig.Create<DepartureViewModel>(DepartureViewType.MORE_VIEW, null));
                }
            }
            _list.ItemsSource = groups;
        }
    }

    public class DepartureDetailPage : ContentPage
    {
        /// <summary>
        /// The header gets both the departure and a DepartureViewModelSimple made from it; the
        /// content gets the departure alone.
        /// </summary>
        public DepartureDetailPage(Common.Efa.Basic.Departure departure)
        {
            Title = departure.Line.Number + " " + departure.Line.Direction;
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        CompanionAppConfig.Create<DepartureDetailHeaderView>(departure, CompanionAppConfig.Create<DepartureViewModelSimple>(DepartureViewType.DEFAULT, departure)),
                        CompanionAppConfig.Create<DepartureDetailContentView>(departure)
                    }
                }
            };
        }
    }
}

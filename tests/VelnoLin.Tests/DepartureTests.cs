/*
 * Drives the departures board and the departure detail through the host's text commands, and
 * inspects the pages behind them. It also builds departures, favourites and stop names directly to
 * pin down how their view models and views turn data into colours, visibility, icons and styled
 * labels.
 */
using System;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Profile.File;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Companion.ViewModels.Departures;
using Com.Evletro.Companion.Views;
using PlatformHost;
using SyveRio.ViewModels;
using SyveRio.Views;
using Xamarin.Forms;
using Xunit;

namespace VelnoLin.Tests
{
    public class DepartureTests
    {
        [Fact]
        public void BoardGroupsTheStopsDeparturesWithTheirStates()
        {
            Host host = TestApp.Start();
            host.Run("tap 1");
            // The stop input is the first child of the departures page's StackLayout. It keeps the
            // selected style while it waits for text and switches to the unselected one once a
            // search has run.
            var input = (OdvInputView)((StackLayout)((ContentPage)host.CurrentPage()).Content).Children[0];
            Assert.Same(Application.Current.Resources["OdvInputViewSelected"], input.Style);

            string board = host.Run("type 1 central");
            Assert.Same(Application.Current.Resources["OdvInputViewUnselected"], input.Style);

            // The expected board text pairs each label with its colour in brackets, followed by
            // the stop's distance on the next line.
            Assert.Contains("Central Station, B (#FF1D4D71)\n180 m", board);
            Assert.Contains("Central Station, A (#FF1D4D71)\n120 m", board);
            Assert.Contains("Cancelled (#FFD32F2F)", board);
            Assert.Contains("+5 (#FFD32F2F)", board);
            Assert.Contains("Platform 3 (#FFD32F2F)", board);
            Assert.Contains("More departures", board);
            Assert.DoesNotContain("Harbour, Townville", board);
            // A search that finds nothing leaves only the title and the input line on the screen.
            Assert.EndsWith("== Departures ==\n[1] input: nowhere\n", host.Run("type 1 nowhere"));
        }

        [Fact]
        public void DetailShowsTheDepartureAndSavesItsStopAsFavourite()
        {
            Host host = TestApp.Start();
            // TestApp.Tap taps the numbered target printed above the line holding the hint text,
            // which opens that departure's detail page.
            string detail = TestApp.Tap(host, host.Run("type 1 central"), "ⓘ Stop moved");

            var page = (DepartureDetailPage)host.CurrentPage();
            // The detail header is expected in a fixed order: stop view, departure view, a
            // StackLayout whose first label holds the hint, then the favourite button.
            var header = (DepartureDetailHeaderView)((StackLayout)((ScrollView)page.Content).Content).Children[0];
            var children = ((StackLayout)header.Content).Children;
            Assert.IsType<RalsatoOdvView>(children[0]);
            Assert.IsType<RalsatoDepartureView>(children[1]);
            Assert.Contains("Stop moved 50 m", ((Label)((StackLayout)children[2]).Children[0]).Text);
            Assert.IsType<Button>(children[3]);
            // The double space comes from the styled stop label, whose spans "Central Station, "
            // and " Townville" are joined as they stand.
            Assert.Contains("Central Station,  Townville", detail);

            TestApp.Tap(host, detail, "<Save stop as favourite>");
            // A fresh FileProfileManager must see the stop s2, so the save has to reach the stored
            // profile, not just the page. The favourites screen then lists it.
            Assert.Contains(new FileProfileManager(true).Favourites, f => f.Id == "s2");
            host.Run("menu");
            Assert.Contains("Central Station, B", host.Run("tap 3"));
        }

        private static Departure Departure(bool canceled, bool monitored, int delay)
        {
            var now = DateTime.Now;
            return new Departure { DeparturePoint = new Odv { Name = "Harbour" }, Line = new Line { Number = "14" }, PlannedTime = now, RealTime = now.AddMinutes(delay), IsRealtimeMonitored = monitored, IsCanceled = canceled };
        }

        [Fact]
        public void RealtimeHintColourAndVisibilityFollowTheDepartureState()
        {
            TestApp.Start();
            var delayColor = (Color)Application.Current.Resources["RealtimeDelayColor"];
            var contentColor = (Color)Application.Current.Resources["ContentTextColor"];
            var canceled = Departure(true, true, 0);
            var late = Departure(false, true, 5);
            var timetable = Departure(false, false, 0);

            // The full view model: cancelled gives the delay colour and a visible hint. Five
            // minutes late hides the hint and shows the realtime view. Timetable-only uses the
            // content colour with both hidden.
            var full = new[] { canceled, late, timetable }.Select(d => new RalsatoDepartureViewModel(DepartureViewType.DEFAULT, d)).ToArray();
            Assert.Equal(new[] { delayColor, delayColor, contentColor }, full.Select(m => m.RealtimeHintTextColor));
            Assert.Equal(new[] { true, false, false }, full.Select(m => m.IsRealtimeHintLayoutVisible));
            Assert.Equal(new[] { false, true, false }, full.Select(m => m.IsRealtimeViewVisible));

            // The simple view model differs only for the late departure: its hint is visible and
            // gray instead of hidden.
            var simple = new[] { canceled, late, timetable }.Select(d => new RalsatoDepartureViewModelSimple(DepartureViewType.DEFAULT, d)).ToArray();
            Assert.Equal(new[] { delayColor, Color.Gray, contentColor }, simple.Select(m => m.RealtimeHintTextColor));
            Assert.Equal(new[] { true, true, false }, simple.Select(m => m.IsRealtimeHintLayoutVisible));
        }

        [Fact]
        public void FavouriteIconFollowsItsLookupOrderAndNoPointHasNoName()
        {
            TestApp.Start();
            // Maps a favourite to the image name its view model picks, read back through
            // Host.ImageName.
            string Icon(FavouriteOdv odv) => Host.ImageName(new RalsatoFavouriteOdvViewModel { FavouriteOdv = odv }.IconSource);

            // MajorMot 5 gives stop_1005. MajorMot 7 falls back to the line's mot 4, giving
            // stop_1004. An explicit IconName is used as is, except "none", which gives the plain
            // stop icon.
            Assert.Equal("stop_1005", Icon(new FavouriteOdv { MajorMot = 5, CorrespondingLineMotTypeOrCode = 4 }));
            Assert.Equal("stop_1004", Icon(new FavouriteOdv { MajorMot = 7, CorrespondingLineMotTypeOrCode = 4 }));
            Assert.Equal("leap", Icon(new FavouriteOdv { IconName = "leap" }));
            Assert.Equal("stop", Icon(new FavouriteOdv { IconName = "none" }));
            Assert.Null(new RalsatoFavouriteOdvViewModel().PointNameWithPlateCode);
        }

        [Fact]
        public void StopLabelStylesTwoOrThreePartsAndShowsOthersPlain()
        {
            TestApp.Start();
            Label StopLabel(string fullName)
            {
                // The stop label is the second child of the content view's StackLayout.
                var view = new RalsatoDepartureDetailContentView(new Departure { DeparturePoint = new Odv { FullName = fullName } });
                return (Label)((StackLayout)view.Content).Children[1];
            }

            // One part stays plain text. Two parts become a bold name span and a gray town span.
            // Three parts give black, black, gray. Four parts fall back to plain text.
            Assert.Equal("Harbour", StopLabel("Harbour").Text);
            var two = StopLabel("Harbour, Townville").FormattedText.Spans;
            Assert.Equal(new[] { "Harbour, ", " Townville" }, two.Select(s => s.Text));
            Assert.Equal(FontAttributes.Bold, two[0].FontAttributes);
            Assert.Equal(Color.Gray, two[1].ForegroundColor);
            var three = StopLabel("Quay, Harbour, Townville").FormattedText.Spans;
            Assert.Equal(new[] { Color.Black, Color.Black, Color.Gray }, three.Select(s => s.ForegroundColor));
            Assert.Equal("Market Square, Old Town, North, Townville", StopLabel("Market Square, Old Town, North, Townville").Text);
        }
    }
}

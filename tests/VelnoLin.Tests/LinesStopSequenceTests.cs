using System.Linq;
using Com.Evletro.Common.Efa.Views.Geometry;
using Com.Evletro.Companion.Template.Page;
using PlatformHost;
using SyveRio.Views;
using Xamarin.Forms;
using Xunit;

namespace VelnoLin.Tests
{
    public class LinesStopSequenceTests
    {
        /// <summary>
        /// Taps the cancelled departure on the board, then its "Cancelled" entry on the detail
        /// page, which opens the line's stop sequence. Cast throws if any child of the page's
        /// StackLayout is not a stop row.
        /// </summary>
        private static RalsatoLinesStopSequenceView[] OpenLine14(Host host)
        {
            string detail = TestApp.Tap(host, host.Run("type 1 central"), "Cancelled");
            TestApp.Tap(host, detail, "Cancelled");
            var page = (LinesStopSequencePage)host.CurrentPage();
            return ((StackLayout)((ScrollView)page.Content).Content).Children.Cast<RalsatoLinesStopSequenceView>().ToArray();
        }

        [Fact]
        public void DepartureOpensItsLineStopsWithTheVehicle()
        {
            Host host = TestApp.Start();
            var rows = OpenLine14(host);
            string screen = host.Screen();

            Assert.Contains("== 14 Harbour ==", screen);
            Assert.Contains("Central Station, B, Townville", screen);
            Assert.Contains("Market Square, Townville", screen);
            // Every row keeps a 30-unit first column, where the vehicle is drawn.
            Assert.All(rows, row => Assert.Equal(30, row.ColumnDefinitions[0].Width.Value));
            // The vehicle of line 14 stands at Market Square, the middle stop, in the vehicle column.
            Assert.Equal(new[] { false, true, false }, rows.Select(row => row.Children.Any(c => Grid.GetColumn(c) == 0 && c is StackLayout)));
            // Only the middle row, the one with the vehicle, lifts its column 2 stack by 6 units.
            Assert.Equal(new[] { 0.0, -6.0, 0.0 }, rows.Select(row => ((StackLayout)row.Children.Single(c => Grid.GetColumn(c) == 2)).Padding.Top));
        }

        [Fact]
        public void AnotherSizeChangeReplacesTheDrawing()
        {
            Host host = TestApp.Start();
            var row = OpenLine14(host)[1];

            // Two layouts with different heights must leave exactly one geometry, since Single
            // throws on two, and it must take the latest height of 90.
            row.Layout(new Rectangle(0, 0, 360, 80));
            row.Layout(new Rectangle(0, 0, 360, 90));

            Assert.Equal(90, ((EvletroGeometry)row.Children.Single(c => c is EvletroGeometry)).HeightRequest);
        }
    }
}

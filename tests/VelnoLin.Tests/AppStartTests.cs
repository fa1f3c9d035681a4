/*
 * Checks three things about start-up. A normal start shows the companion main page with the app's
 * resources merged over the companion ones. The essentials-only constructor loads the strings but
 * builds no main page. A link command is handed to the platform.
 */
using Com.Evletro.Common.I18n;
using PlatformHost;
using Xamarin.Forms;
using Xunit;

namespace VelnoLin.Tests
{
    public class AppStartTests
    {
        [Fact]
        public void AppStartsWithTheMenuAndTheMergedStyles()
        {
            Host host = TestApp.Start();
            var app = Application.Current;

            // The expected menu below lists three numbered entries, and tapping entry 3 must lead
            // to the Favourites screen.
            Assert.IsType<Com.Evletro.Companion.Template.Page.MainPage>(app.MainPage);
            // VelnoLin's own colour wins over the companion default; a companion-only style is there.
            Assert.Equal(Color.FromHex("#A3ADB2"), (Color)app.Resources["PrimaryColor"]);
            Assert.IsType<Style>(app.Resources["LabelSmallStyle"]);
            string menu = host.Run("menu");
            Assert.Contains("== VelnoLin ==", menu);
            Assert.Contains("[1] Departures", menu);
            Assert.Contains("[2] Trip planner", menu);
            Assert.Contains("[3] Favourites", menu);
            Assert.Contains("== Favourites ==", host.Run("tap 3"));
        }

        [Fact]
        public void EssentialsOnlyHasStringsButNoMainPage()
        {
            Platform.Install();
            // Install runs first so the platform services and device info are in place when App is
            // built.
            var app = new App(true);

            Assert.Null(app.MainPage);
            // The translated strings must be loaded even though no page was created.
            Assert.Equal("Trip planner", I18n.Get("Menu_TripPlanner"));
        }

        [Fact]
        public void AppLinkIsHandedToThePlatform()
        {
            Host host = TestApp.Start();

            Assert.Contains("(opened link https://velnolin.example/stop?id=s1)", host.Run("link https://velnolin.example/stop?id=s1"));
        }
    }
}

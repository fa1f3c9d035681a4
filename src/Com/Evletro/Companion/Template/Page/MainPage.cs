/*
 * Builds the flyout menu with entries for departures, the trip planner and favourites, and opens
 * the departure board at start. A tap calls the entry's factory, so it always creates a new page.
 * ShowDetail wraps that page in a new NavigationPage, which drops the earlier detail and its back
 * stack, and then closes the flyout.
 */
using System;
using Com.Evletro.Common.I18n;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The sidebar menu with the app's three jobs; each opens its page in the navigation detail.</summary>
    public class MainPage : FlyoutPage
    {
        public MainPage()
        {
            var menu = new StackLayout { Padding = new Thickness(0, 20) };
            AddEntry(menu, "Menu_Departures", () => new DeparturesPage());
            AddEntry(menu, "Menu_TripPlanner", () => new TripPlannerPage());
            AddEntry(menu, "Menu_Favourites", () => new FavouritesPage());
            Flyout = new ContentPage { Title = I18n.Get("Menu_Title"), Content = menu };
            // Colours are dynamic resources, so a theme that changes these keys recolours the menu
            // and the bar.
            Flyout.SetDynamicResource(BackgroundColorProperty, "SidebarMenuBackgroundColor");
            ShowDetail(new DeparturesPage());
        }

        private void AddEntry(StackLayout menu, string key, Func<Xamarin.Forms.Page> createPage)
        {
            var entry = new Label { Text = I18n.Get(key), FontSize = 18, Padding = new Thickness(20, 12) };
            entry.SetDynamicResource(Label.TextColorProperty, "SidebarMenuPrimaryTextColor");
            entry.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ShowDetail(createPage())) });
            menu.Children.Add(entry);
        }

        private void ShowDetail(Xamarin.Forms.Page page)
        {
            var navigationPage = new NavigationPage(page);
            navigationPage.SetDynamicResource(NavigationPage.BarBackgroundColorProperty, "PrimaryColor");
            navigationPage.SetDynamicResource(NavigationPage.BarTextColorProperty, "ToolbarElementColor");
            Detail = navigationPage;
            // Closes the flyout so the chosen page is in view.
            IsPresented = false;
        }
    }
}

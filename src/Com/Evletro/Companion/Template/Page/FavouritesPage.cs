/*
 * Lists each favourite from ProfileManager.Instance.Favourites as an OdvView bound to the app's
 * FavouriteOdvViewModel. A tap pushes a DeparturesPage for that favourite's name, which loads at
 * once. The favourites are read once, when the page is built.
 */
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Profile;
using Com.Evletro.Companion.Efa.Views.Point;
using Com.Evletro.Companion.Util;
using Com.Evletro.Companion.ViewModels.Point;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The saved stops; a tap opens a stop's departures.</summary>
    public class FavouritesPage : ContentPage
    {
        public FavouritesPage()
        {
            Title = I18n.Get("Menu_Favourites");
            var layout = new StackLayout();
            foreach (var favourite in ProfileManager.Instance.Favourites)
            {
                OdvView odvView = OdvView.CreateInstance();
                var viewModel = CompanionAppConfig.Create<FavouriteOdvViewModel>();
                viewModel.FavouriteOdv = favourite;
                odvView.BindingContext = viewModel;
                // Each lambda captures its own favourite, because a foreach variable is new on
                // each pass.
                odvView.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Navigation.PushAsync(new DeparturesPage(favourite.Name))) });
                layout.Children.Add(odvView);
            }
            // With no favourites the page shows the Favourites_None text instead.
            if (layout.Children.Count == 0)
            {
                layout.Children.Add(new Label { Text = I18n.Get("Favourites_None"), Padding = new Thickness(10) });
            }
            Content = new ScrollView { Content = layout };
        }
    }
}

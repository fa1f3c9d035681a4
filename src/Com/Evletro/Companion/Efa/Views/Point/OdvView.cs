/*
 * Lays out a point row: an icon bound to IconSource, a name label supplied by the subclass, and a
 * one-pixel separator whose visibility is bound to ShowHorizontalSeparator. CreateInstance goes
 * through CompanionAppConfig.Create, so callers get the app's concrete row without naming it.
 */
using Com.Evletro.Companion.Util;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Point
{
    /// <summary>A point row: icon, name and a separator line; bound to an Odv view model.</summary>
    public abstract class OdvView : ContentView
    {
        public static OdvView CreateInstance()
        {
            return CompanionAppConfig.Create<OdvView>();
        }

        protected OdvView()
        {
            // The icon is fixed at 24 by 24 and vertically centred next to the name.
            var icon = new Image { HeightRequest = 24, WidthRequest = 24, VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, "IconSource");
            var separator = new BoxView { HeightRequest = 1, Color = Color.FromHex("#ffeeeeee") };
            // Hides the separator when the bound model asks for none.
            separator.SetBinding(IsVisibleProperty, "ShowHorizontalSeparator");
            Content = new StackLayout
            {
                Padding = new Thickness(10, 5),
                Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, GetPointName() } }, separator }
            };
        }

        /// <summary>
        /// Called from the base constructor, before the subclass's constructor body runs.
        /// </summary>
        protected abstract Label GetPointName();
    }
}

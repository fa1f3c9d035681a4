/*
 * Builds the top of a departure's detail screen. Subclasses lay it out in InitContent and draw on
 * helpers for the departure row, its notes and a save-as-favourite button.
 * DepartureDetailContentView shows the departure stop below it. A tap on the row pushes the line's
 * stop sequence.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Profile;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Companion.Util;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>Top of the departure detail: the departure and what can be done with its stop.</summary>
    public abstract class DepartureDetailHeaderView : ContentView
    {
        /// <summary>
        /// Vertical stack with no gap between children, left for subclasses to fill.
        /// </summary>
        protected StackLayout _headerLayout = new StackLayout { Spacing = 0 };
        protected Departure _departure;

        /// <summary>
        /// _departure is set first because InitContent, called next from this base constructor,
        /// reads it through the helpers. The subclass's own constructor body has not run yet at
        /// that point.
        /// </summary>
        protected DepartureDetailHeaderView(Departure departure)
        {
            _departure = departure;
            InitContent();
        }

        /// <summary>
        /// Lets the caller supply the view model, for example one of another DepartureViewType,
        /// instead of the default one.
        /// </summary>
        protected DepartureDetailHeaderView(Departure departure, DepartureViewModelSimple departureViewModel)
        {
            _departure = departure;
            InitContent(departureViewModel);
        }

        protected abstract void InitContent();

        protected abstract void InitContent(DepartureViewModelSimple departureViewModel);

        protected View GetDepartureView()
        {
            // Builds a DEFAULT-type view model for _departure through CompanionAppConfig.Create,
            // so the app's own subclass is used.
            return GetDepartureView(CompanionAppConfig.Create<DepartureViewModelSimple>(DepartureViewType.DEFAULT, _departure));
        }

        /// <summary>The departure row; a tap on it opens the line's stops.</summary>
        protected View GetDepartureView(DepartureViewModelSimple departureViewModel)
        {
            // DepartureView is abstract, so Create supplies the app's concrete row. Setting
            // BindingContext afterwards is what makes the row build its layout.
            DepartureView departureView = CompanionAppConfig.Create<DepartureView>();
            departureView.BindingContext = departureViewModel;
            // Pushes onto this header's Navigation, showing the stops of the departure's own line.
            departureView.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Navigation.PushAsync(new LinesStopSequencePage(_departure.Line))) });
            return departureView;
        }

        protected bool HasNotesOrReports()
        {
            // Counts notes only; an empty list means no info block.
            return _departure.Notes.Count > 0;
        }

        protected View GetNotesAndReportsView()
        {
            // One label per note, each prefixed "ⓘ ". For example, two notes give two stacked
            // labels.
            var layout = new StackLayout { Padding = new Thickness(10, 5) };
            foreach (string note in _departure.Notes)
            {
                layout.Children.Add(new Label { Text = "ⓘ " + note, Style = Application.Current.Resources["LabelSmallStyle"] as Style });
            }
            return layout;
        }

        /// <summary>A button that saves the departure's stop as a favourite.</summary>
        protected View GetOdvOptionView()
        {
            // I18n.Get returns the key itself when the app has no string for it.
            var button = new Button { Text = Common.I18n.I18n.Get("Favourite_Save") };
            button.Clicked += (sender, e) =>
            {
                Odv stop = _departure.DeparturePoint;
                // Copies the stop field by field. Distance and AvailableMotsOfAssignedStops keep
                // their defaults (-1 and an empty list). The mode is taken from the departure's
                // line: MotType when one is given, else MotCode.
                ProfileManager.Instance.AddFavourite(new FavouriteOdv { Id = stop.Id, Name = stop.Name, FullName = stop.FullName, PlaceName = stop.PlaceName, PlateCode = stop.PlateCode, Type = stop.Type, MajorMot = stop.MajorMot, CorrespondingLineMotTypeOrCode = _departure.Line.MotTypeOrCode });
                // The button is disabled after any click, including when AddFavourite skipped the
                // stop as already saved.
                button.Text = Common.I18n.I18n.Get("Favourite_Saved");
                button.IsEnabled = false;
            };
            return button;
        }
    }

    /// <summary>Below the detail header: where the departure leaves from.</summary>
    public class DepartureDetailContentView : ContentView
    {
        protected Odv _currentOdv;

        public DepartureDetailContentView(Departure departure)
        {
            // Keeps the departure point so that subclasses can show it.
            _currentOdv = departure.DeparturePoint;
            Content = new StackLayout
            {
                Padding = new Thickness(10),
                Children = { new Label { Text = Common.I18n.I18n.Get("Departure_From"), Style = Application.Current.Resources["LabelSmallStyle"] as Style }, GetStopLabel() }
            };
        }

        protected virtual View GetStopLabel()
        {
            // This base label has no text set; subclasses override the method to fill in the stop.
            return new Label { Style = Application.Current.Resources["LabelMediumStyle"] as Style, LineBreakMode = LineBreakMode.WordWrap };
        }
    }
}

using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>
    /// A departure row. Its layout depends on the view model's ViewType, so it is built anew for
    /// every binding context.
    /// </summary>
    public abstract class DepartureView : ContentView
    {
        protected Grid _rootGrid = new Grid();

        protected DepartureView()
        {
            Content = _rootGrid;
        }

        /// <summary>DepartureViewType name of the bound view model.</summary>
        public string ViewType { get; private set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is DepartureViewModel departureViewModel)
            {
                ViewType = departureViewModel.ViewType.ToString();
                InitLayout();
                InitContent();
            }
        }

        protected abstract void InitLayout();

        protected abstract void InitContent();

        protected abstract Grid GetLineView();

        protected abstract View GetPlatformView();

        protected abstract View GetTimeView();

        protected View GetDateWarningView()
        {
            var label = new Label { Style = Application.Current.Resources["LabelSmallStyle"] as Style, TextColor = (Color)Application.Current.Resources["RealtimeDelayColor"], Margin = new Thickness(10, 0) };
            label.SetBinding(IsVisibleProperty, nameof(DepartureViewModel.IsDateWarningVisible));
            label.SetBinding(Label.TextProperty, nameof(DepartureViewModel.DateWarningText));
            return label;
        }

        private Departure Departure => ((DepartureViewModel)BindingContext).Departure;

        /// <summary>The departure's notes, in row 3 of the line view.</summary>
        protected void AddAddInfo(Grid lineView)
        {
            if (Departure.Notes.Count > 0)
            {
                lineView.Children.Add(new Label { Text = "ⓘ " + string.Join(" ", Departure.Notes), Style = Application.Current.Resources["LabelSmallStyle"] as Style }, 0, 3);
            }
        }

        /// <summary>The modes to change to at the stop, in row 4 of the line view.</summary>
        protected void AddMCInfo(Grid lineView)
        {
            var mots = Departure.DeparturePoint.AvailableMotsOfAssignedStops.Where(mot => mot != Departure.Line.MotTypeOrCode).ToList();
            if (mots.Count > 0)
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (int mot in mots)
                {
                    layout.Children.Add(new Image { Source = Common.Util.Helpers.ImageHelper.GetImageSource("mot_" + mot, true), HeightRequest = 16, WidthRequest = 16 });
                }
                lineView.Children.Add(layout, 0, 4);
            }
        }
    }

    /// <summary>Group header of the departure board; its binding context is the DepartureGroup.</summary>
    public abstract class DepartureHeaderViewCell : ViewCell
    {
        protected DepartureHeaderViewCell()
        {
            InitHeaderView();
        }

        protected abstract void InitHeaderView();
    }
}

/*
 * Builds the header above a departure's details by stacking views into _headerLayout: the stop it
 * leaves from, the departure row, notes and reports when there are any, and the view from
 * GetOdvOptionView. It then sets the filled layout as Content. Both InitContent overloads add the
 * same children in the same order. They differ only in whether the departure row is built from a
 * departure view model. The stop row is a disabled OdvView bound to a copy of the departure point
 * that carries the line's means of transport.
 */
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.Efa.Views.Point;
using Com.Evletro.Companion.Resources;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    public class RalsatoDepMonDepartureDetailHeaderView : DepartureDetailHeaderView
    {
        public RalsatoDepMonDepartureDetailHeaderView(Common.Efa.Basic.Departure departure) : base(departure)
        {

        }

        public RalsatoDepMonDepartureDetailHeaderView(Common.Efa.Basic.Departure departure, ViewModels.Departures.DepartureViewModelSimple departureViewModel) : base(departure, departureViewModel)
        {

        }

        /// <summary>
        /// The order of the Add calls fixes the order of the children in _headerLayout. The notes
        /// and reports view is skipped entirely when HasNotesOrReports is false.
        /// </summary>
        protected override void InitContent()
        {
            _headerLayout.Children.Add(GetDeparturePointView());
            _headerLayout.Children.Add(GetDepartureView());
            if (HasNotesOrReports())
            {
                _headerLayout.Children.Add(GetNotesAndReportsView());
            }
            _headerLayout.Children.Add(GetOdvOptionView());
            Content = _headerLayout;
        }

        /// <summary>
        /// Same sequence as the parameterless overload, except the departure row is built from the
        /// given view model.
        /// </summary>
        protected override void InitContent(ViewModels.Departures.DepartureViewModelSimple departureViewModel)
        {
            _headerLayout.Children.Add(GetDeparturePointView());
            _headerLayout.Children.Add(GetDepartureView(departureViewModel));
            if (HasNotesOrReports())
            {
                _headerLayout.Children.Add(GetNotesAndReportsView());
            }
            _headerLayout.Children.Add(GetOdvOptionView());
            Content = _headerLayout;
        }

        protected virtual View GetDeparturePointView()
        {
            OdvView odvView = OdvView.CreateInstance();
            // Turned off so the stop row only displays and does not take input inside this header.
            odvView.IsEnabled = false;

            // Works on the result of Copy() rather than on DeparturePoint itself, so the MajorMot
            // assignment below is made on that result.
            Common.Efa.Basic.Odv departurePoint = _departure.DeparturePoint.Copy();
            // Takes the line's means of transport so the stop row reflects the line that departs.
            departurePoint.MajorMot = _departure.Line.MotTypeOrCode;

            ViewModels.Point.OdvViewModel model = new ViewModels.Point.OdvViewModel()
            {
                Odv = departurePoint,
                ShowHorizontalSeparator = false
            };

            odvView.BindingContext = model;
            return odvView;
        }
    }
}

/*
 * Holds what a departure row and the detail header show, all derived on each read from one
 * Departure: times, delay, platform, line, hints and date warning, plus the more row's texts.
 * Real-time values are used only when the departure is monitored and has a real time; otherwise
 * the planned time and zero delay apply. DepartureViewModel and DepartureViewModelSimple are
 * abstract, so CompanionAppConfig.Create can build them only when the app maps a class to them.
 * DepartureGroup carries one stop's rows with the stop as header for the grouped list.
 */
using System;
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.ViewModels.Point;
using Xamarin.Forms;

namespace Com.Evletro.Companion.ViewModels.Departures
{
    public enum DepartureViewType
    {
        DEFAULT,
        /// <summary>The row at the end of the board that loads more departures; it has no departure.</summary>
        MORE_VIEW
    }

    /// <summary>What a departure row shows, computed from the departure.</summary>
    public abstract class DepartureViewModel
    {
        private View _lineLayout;

        protected DepartureViewModel(DepartureViewType viewType, Departure departure)
        {
            ViewType = viewType;
            Departure = departure;
        }

        public DepartureViewType ViewType { get; }
        public Departure Departure { get; }

        /// <summary>
        /// This is the gate for all real-time output: it needs both the monitored flag and a real
        /// time value.
        /// </summary>
        public bool IsRealTimeMonitored => Departure.IsRealtimeMonitored && Departure.RealTime.HasValue;
        private DateTime DepartureTime => IsRealTimeMonitored ? Departure.RealTime.Value : Departure.PlannedTime;
        /// <summary>Minutes behind the timetable; 0 when not monitored.</summary>
        private int Delay => IsRealTimeMonitored ? (int)Math.Round((Departure.RealTime.Value - Departure.PlannedTime).TotalMinutes) : 0;

        public string PlannedDepartureTime => Departure.PlannedTime.ToString("HH:mm");
        public string RealtimeDepartureTime => DepartureTime.ToString("HH:mm");
        /// <summary>
        /// Only a positive delay colours the time; a departure running early uses the normal
        /// colour.
        /// </summary>
        public Color DepTimeTextColor => Delay > 0 ? ResourceColor("RealtimeDelayColor") : ResourceColor("ContentTextColor");

        public string RelativeDepartureTime
        {
            get
            {
                // The time left is rounded up to whole minutes. A departure 0.3 minutes away gives
                // 1 minute, and anything now or past, such as 0.4 minutes ago, rounds to 0 or less
                // and shows the now text.
                int minutes = (int)Math.Ceiling((DepartureTime - DateTime.Now).TotalMinutes);
                return minutes <= 0 ? Common.I18n.I18n.Get("Departure_Now") : minutes + " " + Common.I18n.I18n.Get("Departure_Minutes");
            }
        }

        /// <summary>
        /// The delay is hidden for unmonitored departures and for cancelled ones.
        /// </summary>
        public bool IsDelayLabelVisible => IsRealTimeMonitored && !Departure.IsCanceled;
        /// <summary>
        /// A real time 2 min 40 s after the planned one rounds to 3 and shows "+3". A zero or
        /// negative delay shows the on-time text.
        /// </summary>
        public string DelayLabelText => Delay > 0 ? "+" + Delay : Common.I18n.I18n.Get("Departure_OnTime");
        public Color DelayLabelTextColor => Delay > 0 ? ResourceColor("RealtimeDelayColor") : ResourceColor("RealtimeOnTimeColor");

        /// <summary>
        /// Without a platform the text is null rather than a bare label.
        /// </summary>
        public string PlatformText => string.IsNullOrEmpty(Departure.Platform) ? null : Common.I18n.I18n.Get("Departure_Platform") + " " + Departure.Platform;
        /// <summary>A platform that differs from the planned one is highlighted.</summary>
        public Color PlatformLabelTextColor => Departure.PlannedPlatform != null && Departure.Platform != Departure.PlannedPlatform ? ResourceColor("RealtimeDelayColor") : ResourceColor("ContentTextColor");

        public string DirectionText => Departure.Line.Direction;

        /// <summary>The line's mode icon and number.</summary>
        public View LineLayout => _lineLayout ?? (_lineLayout = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Children =
            {
                new Image { Source = ImageHelper.GetImageSource("mot_" + Departure.Line.MotTypeOrCode, true), HeightRequest = 20, WidthRequest = 20 },
                new Label { Text = Departure.Line.Number, FontAttributes = FontAttributes.Bold, Style = Application.Current.Resources["LabelMediumStyle"] as Style }
            }
        });

        public string RealtimeHintText
        {
            get
            {
                // A cancellation takes precedence over the real-time state.
                if (Departure.IsCanceled)
                {
                    return Common.I18n.I18n.Get("Departure_Canceled");
                }
                return Common.I18n.I18n.Get(IsRealTimeMonitored ? "Departure_Realtime" : "Departure_NoRealtime");
            }
        }

        /// <summary>
        /// The app's subclass decides the hint's colour and visibility.
        /// </summary>
        public abstract Color RealtimeHintTextColor { get; }
        public abstract bool IsRealtimeHintLayoutVisible { get; }

        /// <summary>Departures on another day than today carry their date.</summary>
        public bool IsDateWarningVisible => DepartureTime.Date != DateTime.Today;
        /// <summary>
        /// The date is formatted as day.month.year from the real or planned time.
        /// </summary>
        public string DateWarningText => Common.I18n.I18n.Get("Departure_DateWarning") + " " + DepartureTime.ToString("dd.MM.yyyy");

        /// <summary>
        /// These two members and ViewType are the only ones that read nothing from Departure, so
        /// they are all a MORE_VIEW row can use.
        /// </summary>
        public string MoreViewLabel => Common.I18n.I18n.Get("Departures_More");
        public ImageSource MoreViewArrowImageSource => ImageHelper.GetImageSource("arrow_more");

        protected static Color ResourceColor(string key)
        {
            // This is an unboxing cast, so the resource must exist and hold a Color.
            return (Color)Application.Current.Resources[key];
        }
    }

    public abstract class DepartureViewModelSimple : DepartureViewModel
    {
        protected DepartureViewModelSimple(DepartureViewType viewType, Departure departure) : base(viewType, departure)
        {
        }
    }

    /// <summary>The departures of one stop on the board; Header is the stop.</summary>
    public class DepartureGroup : List<DepartureViewModel>
    {
        /// <summary>
        /// The departures are copied into the list here, so later changes to the source sequence do
        /// not show.
        /// </summary>
        public DepartureGroup(OdvViewModel header, IEnumerable<DepartureViewModel> departures) : base(departures)
        {
            Header = header;
        }

        public OdvViewModel Header { get; }
    }
}

/*
 * Two departure view models adjust how realtime information is shown. Cancelled departures get the
 * delay colour, and their realtime view and relative time are hidden. The full and simple variants
 * share those visibility rules but handle the hint differently. The full one shows its hint layout
 * only when cancelled and colours monitored departures with DelayLabelTextColor. The simple one
 * also shows the hint for monitored departures, in gray.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace SyveRio.ViewModels
{
    public class RalsatoDepartureViewModel : DepartureViewModel
    {
        public override Color RealtimeHintTextColor
        {
            get
            {
                // Cancellation is checked first, so a cancelled departure that is also monitored
                // still gets RealtimeDelayColor.
                if (Departure.IsCanceled)
                {
                    return (Color)Application.Current.Resources["RealtimeDelayColor"];
                }
                if (IsRealTimeMonitored)
                {
                    return DelayLabelTextColor;
                }
                return (Color)Application.Current.Resources["ContentTextColor"];
            }
        }

        public bool IsRealtimeViewVisible => !Departure.IsCanceled && Departure.IsRealtimeMonitored;
        /// <summary>
        /// Only cancellation shows the hint here; a monitored, running departure shows its realtime
        /// view instead.
        /// </summary>
        public override bool IsRealtimeHintLayoutVisible => Departure.IsCanceled;
        public bool IsRelativeDepartureTimeVisible => !Departure.IsCanceled && Departure.IsRealtimeMonitored;

        public RalsatoDepartureViewModel(DepartureViewType viewType, Departure dep) : base(viewType, dep)
        {

        }
    }

    public class RalsatoDepartureViewModelSimple : DepartureViewModelSimple
    {
        public override Color RealtimeHintTextColor
        {
            get
            {
                if (Departure.IsCanceled)
                {
                    return (Color)Application.Current.Resources["RealtimeDelayColor"];
                }
                if (IsRealTimeMonitored)
                {
                    return Color.Gray;
                }
                return (Color)Application.Current.Resources["ContentTextColor"];
            }
        }

        /// <summary>
        /// Example: cancelled and monitored gives false; not cancelled and monitored gives true;
        /// not monitored always gives false.
        /// </summary>
        public bool IsRealtimeViewVisible => !Departure.IsCanceled && Departure.IsRealtimeMonitored;
        /// <summary>
        /// Unlike the full view model, monitored departures show the hint too, coloured gray by
        /// RealtimeHintTextColor.
        /// </summary>
        public override bool IsRealtimeHintLayoutVisible => Departure.IsCanceled || Departure.IsRealtimeMonitored;
        public bool IsRelativeDepartureTimeVisible => !Departure.IsCanceled && Departure.IsRealtimeMonitored;

        public RalsatoDepartureViewModelSimple(DepartureViewType viewType, Departure dep) : base(viewType, dep)
        {

        }
    }
}

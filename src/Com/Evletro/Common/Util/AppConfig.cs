using Com.Evletro.Common.Efa.Views;

namespace Com.Evletro.Common.Util
{
    /// <summary>The app's settings; the app sets them in its own subclass and hands it to Init.</summary>
    public abstract class AppConfig
    {
        public static AppConfig Instance { get; private set; }

        public static void Init(AppConfig config)
        {
            Instance = config;
        }

        /// <summary>Base URL of the journey-planner server.</summary>
        public string Efa_ServerUrl { get; set; }
        public bool OdvView_UseMajorMOTForIcon { get; set; }
        public bool LinesStopSequencePage_VelocSupport { get; set; }
        public Config.RealtimeDisplayConfig Departures_RealtimeDisplayConfig { get; set; } = new Config.RealtimeDisplayConfig();
        public bool TripView_ShowTicketView { get; set; }
        public bool TripView_ShowTicketsUnitName { get; set; }
        public bool TripView_ShowTicketButton { get; set; }
        public bool TripView_ShowShoppingCartIcon { get; set; }
        /// <summary>Name of the ticket the trip overview shows; null lets the customizer choose.</summary>
        public string Ticket_SingleTicketIdentifier { get; set; }
        public TicketingCustomizer Ticketing_Customizer { get; set; }
    }

    public static class Config
    {
        public enum TimeDisplayType
        {
            RealtimeTime,
            PlannedTime
        }

        public class RealtimeDisplayConfig
        {
            public TimeDisplayType TimeDisplayType { get; set; } = TimeDisplayType.RealtimeTime;
            /// <summary>Shows the delay in a second line below the departure time.</summary>
            public bool ShowDelayBelowTime { get; set; }
        }
    }
}

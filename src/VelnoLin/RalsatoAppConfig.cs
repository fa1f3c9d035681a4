/*
 * Configures the app for VelnoLin. It reads the server address from the VELNOLIN_SERVER_URL
 * environment variable, turns on the listed display options and sets the ticketing customizer the
 * trip pages use. It then maps each customisable framework view and view model to its Ralsato
 * class in CustomizedClasses, so every CompanionAppConfig.Create for these types builds the
 * Ralsato class; any type not mapped here is created as itself.
 */
using System;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.Efa.Views.Lines;
using Com.Evletro.Companion.Efa.Views.Point;
using Com.Evletro.Companion.Util;
using Com.Evletro.Companion.ViewModels.Departures;
using Com.Evletro.Companion.ViewModels.Point;
using SyveRio.ViewModels;
using SyveRio.Views;

namespace VelnoLin
{
    /// <summary>VelnoLin's settings and its Ralsato views, view models and fare rules.</summary>
    public class RalsatoAppConfig : CompanionAppConfig
    {
        public RalsatoAppConfig()
        {
            // If the variable is not set, the URL is null.
            Efa_ServerUrl = Environment.GetEnvironmentVariable("VELNOLIN_SERVER_URL");
            OdvView_UseMajorMOTForIcon = true;
            LinesStopSequencePage_VelocSupport = true;
            Departures_RealtimeDisplayConfig = new Config.RealtimeDisplayConfig { TimeDisplayType = Config.TimeDisplayType.RealtimeTime, ShowDelayBelowTime = true };
            TripView_ShowTicketView = true;
            TripView_ShowTicketsUnitName = false;
            TripView_ShowTicketButton = true;
            TripView_ShowShoppingCartIcon = true;
            Ticketing_Customizer = new RalsatoTicketingCustomizer();

            CustomizedClasses[typeof(OdvView)] = typeof(RalsatoOdvView);
            CustomizedClasses[typeof(OdvViewModel)] = typeof(RalsatoOdvViewModel);
            CustomizedClasses[typeof(FavouriteOdvViewModel)] = typeof(RalsatoFavouriteOdvViewModel);
            CustomizedClasses[typeof(DepartureView)] = typeof(RalsatoDepartureView);
            // DepartureViewModel and DepartureViewModelSimple are abstract, so the pages can
            // create them only through these two entries.
            CustomizedClasses[typeof(DepartureViewModel)] = typeof(RalsatoDepartureViewModel);
            CustomizedClasses[typeof(DepartureViewModelSimple)] = typeof(RalsatoDepartureViewModelSimple);
            CustomizedClasses[typeof(DepartureHeaderViewCell)] = typeof(RalsatoDepartureHeaderViewCell);
            CustomizedClasses[typeof(DepartureDetailHeaderView)] = typeof(RalsatoDepMonDepartureDetailHeaderView);
            CustomizedClasses[typeof(DepartureDetailContentView)] = typeof(RalsatoDepartureDetailContentView);
            CustomizedClasses[typeof(LinesStopSequenceView)] = typeof(RalsatoLinesStopSequenceView);
        }
    }
}

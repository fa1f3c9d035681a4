/*
 * Declares attached bindable properties that carry switch colours to the platform's switch effect.
 * They are set on a Switch with SetValue. IsEnabled defaults to false, and every colour defaults
 * to Color.Default.
 */
using Xamarin.Forms;

namespace Com.Evletro.Common.Views.Effects
{
    /// <summary>Switch colours that the platform's switch effect reads from the switch.</summary>
    public static class SwitchEffect
    {
        /// <summary>
        /// Plain true or false flag read by the platform effect.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.CreateAttached("IsEnabled", typeof(bool), typeof(SwitchEffect), false);
        /// <summary>
        /// The four colours cover the thumb and the track, each for the active and the inactive
        /// state.
        /// </summary>
        public static readonly BindableProperty ThumbColorActiveProperty = BindableProperty.CreateAttached("ThumbColorActive", typeof(Color), typeof(SwitchEffect), Color.Default);
        public static readonly BindableProperty ThumbColorInactiveProperty = BindableProperty.CreateAttached("ThumbColorInactive", typeof(Color), typeof(SwitchEffect), Color.Default);
        public static readonly BindableProperty TrackColorActiveProperty = BindableProperty.CreateAttached("TrackColorActive", typeof(Color), typeof(SwitchEffect), Color.Default);
        public static readonly BindableProperty TrackColorInactiveProperty = BindableProperty.CreateAttached("TrackColorInactive", typeof(Color), typeof(SwitchEffect), Color.Default);
    }
}

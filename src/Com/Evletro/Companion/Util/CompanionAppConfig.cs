using System;
using System.Collections.Generic;
using Com.Evletro.Common.Util;

namespace Com.Evletro.Companion.Util
{
    public abstract class CompanionAppConfig : AppConfig
    {
        public static new CompanionAppConfig Instance => (CompanionAppConfig)AppConfig.Instance;

        public OpenUriHelper OpenUriHelper { get; } = new OpenUriHelper();

        /// <summary>For each customisable framework view or view model, the app's class to create.</summary>
        public Dictionary<Type, Type> CustomizedClasses { get; } = new Dictionary<Type, Type>();

        /// <summary>Creates the app's class configured for T, with the constructor that fits the arguments.</summary>
        public static T Create<T>(params object[] args)
        {
            Type type = Instance.CustomizedClasses.TryGetValue(typeof(T), out Type customized) ? customized : typeof(T);
            return (T)Activator.CreateInstance(type, args);
        }
    }

    public class OpenUriHelper
    {
        /// <summary>Hands the link to the platform, which opens it outside the app for the given page.</summary>
        public void OpenUri(Uri uri, Xamarin.Forms.Page page)
        {
            Xamarin.Forms.Device.OpenUri(uri);
        }
    }
}

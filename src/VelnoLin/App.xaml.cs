/*
 * Starts the Xamarin.Forms application: merges two style dictionaries into the app resources,
 * registers the file-based profile manager and app configuration, then creates a helper that runs
 * either full or essentials-only initialization. Full initialization also sets the main page.
 * Lifecycle callbacks are rebroadcast as MessagingCenter messages, and app-link URIs are forwarded
 * to a URI opener except on iOS.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Com.Evletro.Common.Template;
using Com.Evletro.Companion.Template;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Util;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Profile.File;

namespace VelnoLin
{
    public partial class App : Application, IEvletroBaseApplication
    {
        private BaseApplicationHelper _baseApplicationHelper;

        public App()
            : this(false)
        {
        }

        /// <summary>
        /// When onlyEssentials is true no MainPage is assigned; the parameterless constructor
        /// passes false.
        /// </summary>
        public App(bool onlyEssentials)
        {
            InitializeComponent();
            InitStyleResources();

            ProfileManager.Init(new FileProfileManager(true));
            AppConfig.Init(new RalsatoAppConfig());

            _baseApplicationHelper = new BaseApplicationHelper(this);
            if (!onlyEssentials)
            {
                _baseApplicationHelper.InitApplication();
                MainPage = new Com.Evletro.Companion.Template.Page.MainPage();
            }
            else
            {
                _baseApplicationHelper.InitEssentials();
            }
        }

        private void InitStyleResources()
        {
            if (Resources == null)
            {
                Resources = new ResourceDictionary();
            }
            // Local entries go in first, and Add throws on a key already in the App's own XAML
            // resources, so those keys must stay distinct.
            ResourceDictionary ralsatoDictionary = new Com.Evletro.VelnoLin.Resources.Styles_XF();
            foreach (string key in ralsatoDictionary.Keys)
            {
                Resources.Add(key, ralsatoDictionary[key]);
            }
            ResourceDictionary companionDictionary = new Com.Evletro.Companion.Resources.Styles_XF();
            foreach (string key in companionDictionary.Keys)
            {
                // Companion styles only fill missing keys, so a key present in both dictionaries
                // keeps the local value.
                if (!Resources.ContainsKey(key))
                {
                    Resources.Add(key, companionDictionary[key]);
                }
            }
        }

        protected override void OnAppLinkRequestReceived(System.Uri uri)
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                CompanionAppConfig.Instance.OpenUriHelper.OpenUri(uri, null);
            }
            base.OnAppLinkRequestReceived(uri);
        }

        protected override void OnStart()
        {
            // Casting to Application makes the sender type match subscribers registered with
            // Application as the sender type.
            MessagingCenter.Send(this as Application, "OnAppStart");
        }

        protected override void OnSleep()
        {
            MessagingCenter.Send(this as Application, "OnAppSleep");
        }

        protected override void OnResume()
        {
            MessagingCenter.Send(this as Application, "OnAppResume");
        }

        public void ResetSettings() {}

        public void SetCustomizedControls() {}

        public void OverridePages() {}
    }
}

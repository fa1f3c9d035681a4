/*
 * Starts the framework for the app that passes itself in. InitApplication loads the app's strings
 * and then calls its hooks in a fixed order: settings, customized controls and pages.
 */
using System.Linq;
using System.Reflection;
using Com.Evletro.Common.Template;

namespace Com.Evletro.Companion.Template
{
    /// <summary>Starts the framework for the app that hands itself in.</summary>
    public class BaseApplicationHelper
    {
        private readonly IEvletroBaseApplication _application;

        public BaseApplicationHelper(IEvletroBaseApplication application)
        {
            _application = application;
        }

        /// <summary>Loads the app's strings, the embedded resource strings.json of its assembly.</summary>
        public void InitEssentials()
        {
            Assembly assembly = _application.GetType().Assembly;
            // First throws InvalidOperationException when no resource name ends in
            // ".strings.json". When several match, the first in manifest order wins.
            string resource = assembly.GetManifestResourceNames().First(name => name.EndsWith(".strings.json"));
            using (var stream = assembly.GetManifestResourceStream(resource))
            {
                // Replaces the whole string table with this file's contents.
                Common.I18n.I18n.Load(stream);
            }
        }

        public void InitApplication()
        {
            // Strings are loaded before the hooks run, so each hook can already use I18n.Get.
            InitEssentials();
            _application.ResetSettings();
            _application.SetCustomizedControls();
            _application.OverridePages();
        }
    }
}

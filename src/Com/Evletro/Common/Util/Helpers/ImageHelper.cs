using System.Linq;
using Xamarin.Forms;

namespace Com.Evletro.Common.Util.Helpers
{
    /// <summary>The app's icons: PNGs embedded in the app assembly, found by file name.</summary>
    public static class ImageHelper
    {
        private static string FindResource(string name)
        {
            return Application.Current.GetType().Assembly.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith("." + name + ".png"));
        }

        public static bool IconExists(string name)
        {
            return name != null && FindResource(name) != null;
        }

        public static ImageSource GetImageSource(string name)
        {
            return GetImageSource(name, false);
        }

        /// <summary>With onlyIfExists set, an unknown icon gives null instead of an empty image.</summary>
        public static ImageSource GetImageSource(string name, bool onlyIfExists)
        {
            string resource = FindResource(name);
            if (resource == null && onlyIfExists)
            {
                return null;
            }
            return ImageSource.FromResource(resource ?? name + ".png", Application.Current.GetType().Assembly);
        }
    }
}

using Xamarin.Forms;

namespace Com.Evletro.Companion.Resources
{
    /// <summary>The framework's colours and styles, merged below the app's own.</summary>
    public partial class Styles_XF : ResourceDictionary
    {
        public Styles_XF()
        {
            InitializeComponent();
        }
    }
}

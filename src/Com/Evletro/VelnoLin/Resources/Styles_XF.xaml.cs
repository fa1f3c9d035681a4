/*
 * Resource dictionary whose constructor loads its XAML-declared entries through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Com.Evletro.VelnoLin.Resources {
	public partial class Styles_XF : ResourceDictionary {
		public Styles_XF () {
			this.InitializeComponent ();
		}
	}
}

/*
 * Derives the icon, display name and distance text of a point shown in an OdvView. The icon is the
 * major mode's stop icon when the mode is not -1 and that icon exists, otherwise the point type's
 * icon. The plate code follows the name after a comma, and a negative distance gives empty text.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util.Helpers;
using Xamarin.Forms;

namespace Com.Evletro.Companion.ViewModels.Point
{
    public class OdvViewModel
    {
        public Odv Odv { get; set; }
        public bool ShowHorizontalSeparator { get; set; } = true;

        /// <summary>The icon of the point's major mode where there is one, else of its type.</summary>
        public virtual ImageSource IconSource => Odv.MajorMot != -1 && ImageHelper.IconExists("stop_" + Odv.MajorMot) ? ImageHelper.GetImageSource("stop_" + Odv.MajorMot) : ImageHelper.GetImageSource(Odv.Type);

        public string PointNameWithPlateCode => Odv.PlateCode == null ? Odv.Name : Odv.Name + ", " + Odv.PlateCode;

        public string DistanceText => Odv.Distance < 0 ? "" : Odv.Distance + " m";
    }

    public abstract class FavouriteOdvViewModel
    {
        public FavouriteOdv FavouriteOdv { get; set; }

        public abstract ImageSource IconSource { get; }
    }
}

/*
 * Picks the icon for a favourite stop by trying several sources in order. It first tries a stop
 * icon from MajorMot, when the app config enables that, then one from the corresponding line's
 * code, then the favourite's IconName, and finally an image looked up by its Type. It also gives a
 * display name with the plate code appended.
 */
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.ViewModels.Point;
using Xamarin.Forms;

namespace SyveRio.ViewModels
{
    public class RalsatoFavouriteOdvViewModel : FavouriteOdvViewModel
    {
        public override ImageSource IconSource
        {
            get
            {
                // -1 marks an unset value and skips this step.
                if (AppConfig.Instance.OdvView_UseMajorMOTForIcon && FavouriteOdv.MajorMot != -1)
                {
                    // The check uses the plain code but the loaded name adds 1000, e.g. MajorMot 5
                    // checks "stop_5" and loads "stop_1005"; the line-code step below does the
                    // same.
                    if (ImageHelper.IconExists("stop_" + FavouriteOdv.MajorMot))
                        return ImageHelper.GetImageSource("stop_" + (FavouriteOdv.MajorMot + 1000));
                }

                if (FavouriteOdv.CorrespondingLineMotTypeOrCode != -1)
                {
                    if (ImageHelper.IconExists("stop_" + FavouriteOdv.CorrespondingLineMotTypeOrCode))
                        return ImageHelper.GetImageSource("stop_" + (FavouriteOdv.CorrespondingLineMotTypeOrCode + 1000));
                }

                if (ImageHelper.IconExists(FavouriteOdv.IconName))
                    return ImageHelper.GetImageSource(FavouriteOdv.IconName);

                // Reached when no earlier step returned, so Type is the last resort.
                return ImageHelper.GetImageSource(FavouriteOdv.Type);
            }
        }

        /// <summary>
        /// The null check covers both a missing point and a missing plate code; with no point at
        /// all, the name is null.
        /// </summary>
        public string PointNameWithPlateCode => FavouriteOdv?.PlateCode == null ? FavouriteOdv?.Name : FavouriteOdv.Name + ", " + FavouriteOdv.PlateCode;
    }
}

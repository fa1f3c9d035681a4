/*
 * Chooses a stop's icon through the same MajorMot and line-code steps as the favourite stop view
 * model. It then falls straight back to the Type image, with no IconName step.
 */
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.ViewModels.Point;
using Xamarin.Forms;

namespace SyveRio.ViewModels
{
    public class RalsatoOdvViewModel : OdvViewModel
    {
        public override ImageSource IconSource
        {
            get {
                if (AppConfig.Instance.OdvView_UseMajorMOTForIcon && Odv.MajorMot != -1)
                {
                    if (ImageHelper.IconExists("stop_" + Odv.MajorMot))
                        return ImageHelper.GetImageSource("stop_" + (Odv.MajorMot + 1000));
                }

                // Unlike the MajorMot step, this step loads the same name it checked, with no 1000
                // offset, e.g. code 3 checks and loads "stop_3".
                if (Odv.CorrespondingLineMotTypeOrCode != -1)
                {
                    if (ImageHelper.IconExists("stop_" + Odv.CorrespondingLineMotTypeOrCode))
                        return ImageHelper.GetImageSource("stop_" + Odv.CorrespondingLineMotTypeOrCode);
                }

                return ImageHelper.GetImageSource(Odv.Type);
            }
        }
    }
}

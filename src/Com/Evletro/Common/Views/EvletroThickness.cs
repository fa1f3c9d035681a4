/*
 * Shorthand factories for Xamarin.Forms Thickness: one value for all four sides, or left, top,
 * right and bottom in that order.
 */
namespace Com.Evletro.Common.Views
{
    public static class EvletroThickness
    {
        public static Xamarin.Forms.Thickness Thickness(double uniformSize)
        {
            return new Xamarin.Forms.Thickness(uniformSize);
        }

        public static Xamarin.Forms.Thickness Thickness(double left, double top, double right, double bottom)
        {
            return new Xamarin.Forms.Thickness(left, top, right, bottom);
        }
    }
}

/*
 * Replaces the base OdvView point-name label with a left-aligned, word-wrapping label in medium
 * style. Its text is bound to PointNameWithPlateCode on the binding context, so the label follows
 * that property rather than being set once.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Point;
using Xamarin.Forms;

namespace SyveRio.Views
{
    public class RalsatoOdvView : OdvView
    {
        protected override Label GetPointName()
        {
            Label label = new Label();
            label.HorizontalOptions = LayoutOptions.Start;
            label.HorizontalTextAlignment = TextAlignment.Start;
            label.Style = Application.Current.Resources["LabelMediumStyle"] as Style;
            label.Margin = EvletroThickness.Thickness(0, 0, 4, 0);
            label.LineBreakMode = LineBreakMode.WordWrap;
            label.SetAutomationProperties("OdvView.Label.PointName");
            label.SetBinding(Label.TextProperty, "PointNameWithPlateCode");

            return label;
        }
    }
}
